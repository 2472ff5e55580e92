/*
 * Coordinates drag-and-drop of binder document items (documents, chapters and pages) in a WPF
 * view. DoDragDrop builds the drag data through a helper and runs the modal WPF drag loop while
 * device settings changes are held off. On a drop, HandleDocumentItemDropData packs its inputs
 * into a CDtHandleDocumentItemDropDataArgs and runs handleDocumentItemDropDataExecute through a
 * CDtEditDocumentRelayCommand; the outcome comes back only through that object's IsSuccess and
 * Exception, which the caller either rethrows or turns into an on-screen error.
 * HandleReceivedEditorCommunicationData filters messages from other editors and sends them to
 * pre-move or post-move processing. Every private method is a logged pass-through to
 * CDtDocumentItemDragDropHelper.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;

    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// ドキュメントアイテムドラッグ＆ドロップ実施クラス
    /// </summary>
    internal static class CDtDocumentItemDragDropExecutor {

        private const string LOG_CLASS_NAME = "CDtDocumentItemDragDropExecutor";
        #region ドロップ開始関連メソッド

        /// <summary>
        /// ドラッグ＆ドロップを開始する。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
        /// <param name="i_dragSource">ドラッグ＆ドロップ開始元(ドキュメントアイテムコンテナー(TreeViewItemまたはListBoxItem))</param>
        public static void DoDragDrop(CDtBinderStatusViewModel i_binderStatusViewModel, DependencyObject i_dragSource) {
            // The try/finally makes the end log entry appear even when an argument check below
            // throws, because the checks sit inside the try.
            try {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtDocumentItemDragDropExecutor.DoDragDrop",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dragSource);
                // The view model is needed both to build the drag data and to reach the device
                // settings change manager, so a null value is rejected before any drag state is
                // created.
                if (null == i_binderStatusViewModel) {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }
                if (null == i_dragSource) {
                    throw new ArgumentNullException("i_dragSource");
                }

                // ドラッグDataObject作成
                IDataObject dataObject = createDocumentItemDragData(i_binderStatusViewModel, i_dragSource);

                // ドラッグ＆ドロップ開始(※処理中は設定情報変更をDisableにする)
                using (i_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange()) {
                    // WPF's DragDrop.DoDragDrop blocks until the drag ends, so the disposable from
                    // DisableDeviceSettingsChange covers the whole drag, including any drop
                    // handling on this thread while the loop runs. The effect returned by the drop
                    // is not read here. Both Copy and Move are offered, and the drop target picks
                    // between them.
                    System.Windows.DragDrop.DoDragDrop(
                        i_dragSource,
                        dataObject,
                        DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDropExecutor.DoDragDrop");    // NO_TRANS
            }
        }

        #endregion ドロップ開始関連メソッド

        #region ドキュメント項目のドロップ処理関連メソッド

        /// <summary>
        /// ドキュメント項目のドロップ情報を処理する。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel。</param>
        /// <param name="i_dropInformation">ドキュメント項目のドロップ情報。</param>
        /// <param name="i_dropViewType">ドロップビュー種別。</param>
        /// <returns>処理可否</returns>
        public static bool HandleDocumentItemDropData(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtDocumentItemDragInformation i_dropInformation,
            DtViewType i_dropViewType) {

            // Starts as false and stays false when the drag data is not document item data, so
            // unrelated drops return false without an error or a cursor change.
            bool returnValue = false;

            try {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtDocumentItemDragDropExecutor.HandleDocumentItemDropData",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dropInformation,
                    i_dropViewType);
                if (null == i_binderStatusViewModel) {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }
                if (null == i_dropInformation) {
                    throw new ArgumentNullException("i_dropInformation");
                }

                // ビューデータ・バインダーのコピー/移動の場合のみ処理する
                if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(i_dropInformation.DragData)) {
                    // 「砂時計」カーソルを表示する
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    // ドキュメント項目のドロップデータを処理
                    CDtHandleDocumentItemDropDataArgs handleDocumentItemDropDataArgs = new CDtHandleDocumentItemDropDataArgs(
                        i_binderStatusViewModel, i_dropInformation, i_dropViewType);
                    // The command wraps handleDocumentItemDropDataExecute together with the common
                    // status view model. It has no result of its own, so the args object carries
                    // the outcome in both directions.
                    CDtEditDocumentRelayCommand handleDocumentItemDropDataRelayCommand = new CDtEditDocumentRelayCommand(
                        handleDocumentItemDropDataExecute, i_binderStatusViewModel.CommonStatusViewModel);
                    // If handleDocumentItemDropDataExecute is not reached, the args keep their
                    // constructor values (IsSuccess false, Exception null), and the method returns
                    // false without raising or showing an error.
                    handleDocumentItemDropDataRelayCommand.Execute(handleDocumentItemDropDataArgs);
                    // The result is copied before the exception check, so a failure with no stored
                    // exception still returns false quietly.
                    returnValue = handleDocumentItemDropDataArgs.IsSuccess;
                    // The execute method catches its own exceptions and stores them in the args
                    // instead of letting them escape the command. Throwing the stored exception
                    // here sends it to the catch blocks below, which decide whether to propagate
                    // it or show it to the user.
                    if ((false == handleDocumentItemDropDataArgs.IsSuccess) &&
                        (null != handleDocumentItemDropDataArgs.Exception)) {

                        throw handleDocumentItemDropDataArgs.Exception;
                    }
                }
            }
            catch (OutOfMemoryException ex) {
                // Out-of-memory is logged and propagated unchanged. CanUpdateView is not reset and
                // no message is shown.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex) {
                // A restore-impossible failure is passed on to the caller in the same way as
                // out-of-memory, without the user-facing message path.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtStatusInconsistentException ex) {
                // A status-inconsistent failure is also propagated rather than shown, so a higher
                // layer deals with it.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex) {
                // Every other failure is absorbed here. It is logged, reported to the user with a
                // message chosen from the dragged item type and the target drop effect, and turned
                // into a false return.
                CDtDefines.Logger.LogErrorException(ex);
                // View updating is switched back on before the message is shown. The same happens
                // in the signature-violation path of the execute method before its message box.
                i_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;

                // DargDataからドラッグ元を取得する
                DtItemType itemSourceType = CDtDocumentItemDragDataAnalyzer.GetSourceItemType(i_dropInformation.DragData);

                // エフェクトタイプを取得する
                DragDropEffects effectType = i_dropInformation.TargetDropEffects;

                // エラーメッセージを取得する
                Tuple<string, CDtDefines.DtErrorCode> tupleErrorMessageCode = getErrorMessageInformation(itemSourceType, effectType);

                // 画面表示のエラーハンドラー
                handleDocumentItemDropError(ex, tupleErrorMessageCode);
                // Set explicitly because the failure may come after returnValue was already set to
                // true from the args.
                returnValue = false;
            }
            finally {
                // 「矢印」カーソルを表示(強制の解除)する。
                if (null != Mouse.OverrideCursor) {
                    // Runs on every path, including rethrown exceptions, so the wait cursor set
                    // before the command never stays in place. The null check skips the assignment
                    // when no override was set, for example for non-document drops.
                    Mouse.OverrideCursor = null;
                }
                // The logged return value is the final one, after the catch has reset it on
                // failure.
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDropExecutor.HandleDocumentItemDropData", "Return = {0}", returnValue);    // NO_TRANS
            }

            return returnValue;
        }

        #endregion ドキュメント項目のドロップ処理関連メソッド

        #region エディター間通信データ受信処理関連メソッド

        /// <summary>
        /// エディター間通信データを受信したときに処理する。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel。</param>
        /// <param name="i_communicationData">エディター間通信情報。</param>
        public static void HandleReceivedEditorCommunicationData(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtEditorComunicationData i_communicationData) {

            // As in the other public entry points, the null checks sit inside the try so the end
            // log is written even when they throw.
            try {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtDocumentItemDragDropExecutor.HandleReceivedEditorCommunicationData",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_communicationData);
                if (null == i_binderStatusViewModel) {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }
                if (null == i_communicationData) {
                    throw new ArgumentNullException("i_communicationData");
                }

                // 処理対象データか判定する。
                if (!i_communicationData.ComunicationKind.GetType().Equals(typeof(DtComunicationKind))) {
                    // The exact runtime type of the kind is compared, so kinds of any other type
                    // (including subclasses or other enums) are ignored silently. This check also
                    // means the cast to DtComunicationKind further down cannot fail.
                    return;
                }

                // データを取得する。
                CDtMovePageFromOtherEditorData otherEditorData = i_communicationData.ComunicationData as CDtMovePageFromOtherEditorData;
                // Payloads of any other type are not page-move messages and are ignored without
                // error.
                if (null == otherEditorData) {
                    return;
                }
                else if (typeof(CDtDocumentItemDragDropExecutor) != otherEditorData.SenderViewType) {
                    // Only messages whose SenderViewType is this executor's type are handled, so
                    // page moves announced by other kinds of senders are left alone.
                    return;
                }

                // ドキュメント項目か判定する。
                if (!CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(otherEditorData.DataObject)) {
                    // Unlike the silent filters above, a message that passed them but carries data
                    // that is not document item drag data is treated as an error and thrown to the
                    // caller.
                    throw new InvalidOperationException("MovePageFromOtherEditorData is invalid");   // NO_TRANS
                }

                // 他エディターに移動したときの処理へ分岐する。
                DtComunicationKind comunicationKind = (DtComunicationKind)i_communicationData.ComunicationKind;
                // The two cases split a move into other editors into a step before the move and a
                // step after it. The helper calls for each step hold the actual work.
                switch (comunicationKind) {
                    case DtComunicationKind.PrepareMoveToOtherPage:    // 他エディターに移動する前に行う通信
                        preprocessForDroppingOutside(i_binderStatusViewModel, otherEditorData);
                        break;
                    case DtComunicationKind.ComplateMoveToOtherPage:     // 他エディターに移動した後に行う通信
                        postprocessForDroppingOutside(i_binderStatusViewModel, otherEditorData);
                        break;
                    // Any other DtComunicationKind is accepted by the filters above but ignored
                    // here without error.
                    default:
                        break;
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDropExecutor.HandleReceivedEditorCommunicationData");    // NO_TRANS
            }
        }
        #endregion エディター間通信データ受信処理関連メソッド

        #region 内部メソッド

        /// <summary>
        /// ドキュメント項目のドラッグデータを作成する。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
        /// <param name="i_dragSource">ドラッグ項目ベースオブジェクト</param>
        /// <returns>ドキュメント項目のドラッグデータ</returns>
        private static IDataObject createDocumentItemDragData(CDtBinderStatusViewModel i_binderStatusViewModel, object i_dragSource) {
            // The empty DataObject is only a placeholder. If the helper throws, the end log
            // records this empty object and the exception propagates to DoDragDrop before the drag
            // starts.
            IDataObject returnValue = new DataObject();

            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.createDocumentItemDragData",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dragSource);

                // The drag source is passed on as the container element that DoDragDrop received.
                // This method only adds logging around the helper.
                returnValue = CDtDocumentItemDragDropHelper.CreateDocumentItemDragData(i_binderStatusViewModel, i_dragSource);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.createDocumentItemDragData", "Return = {0}", returnValue);   // NO_TRANS
            }

            return returnValue;
        }

        /// <summary>
        /// ドキュメント項目のドロップ処理の実行処理(CDtEditDocumentRelayCommandで実施する内容)を行う
        /// </summary>
        /// <param name="i_parameter">実行パラメータ</param>
        public static void handleDocumentItemDropDataExecute(object i_parameter) {
            // Kept null until the parameter is cast, so the catch block can tell whether there is
            // an args object to hold the failure.
            CDtHandleDocumentItemDropDataArgs args = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.handleDocumentItemDropDataExecute",    // NO_TRANS
                    "Argument1 = {0}",  // NO_TRANS
                    i_parameter);
                // The assertion only runs in debug builds. In release, a null parameter leaves
                // args null, and the first member access below throws into the catch, which
                // rethrows it.
                Debug.Assert(null != i_parameter);

                // A parameter of another type also gives null here and goes down the same rethrow
                // path, because there is no args object to record the error on.
                args = i_parameter as CDtHandleDocumentItemDropDataArgs;

                // 失敗に設定
                args.IsSuccess = false;
                // Clears any stale exception so the caller's "failed with exception" check
                // reflects only this run.
                args.Exception = null;

                // 現在の選択状態を取得する
                CDtSelectionCompositionSet selectionEditSet = args.BinderStatusViewModel.GetCurrentSelectionSet();

                // ドラッグ情報を取得する
                DtItemType itemSourceType = CDtDocumentItemDragDataAnalyzer.GetSourceItemType(args.DropInformation.DragData);
                // The assertion is debug-only. In release builds, None reaches the switch below
                // and is thrown as InvalidOperationException, which ends up in args.Exception.
                Debug.Assert(DtItemType.None != itemSourceType);
                // Chooses between the inside and outside helper variants. The binder's Utility is
                // passed because it is used to decide whether the drag data belongs to this
                // binder.
                bool isDropInside = CDtDocumentItemDragDataAnalyzer.IsOwnDragData(args.DropInformation.DragData, args.BinderStatusViewModel.Utility);

                // ドキュメント項目のドラッグドロップを実行する
                CDtBinderUndoRedoEditResult editResult = null;
                // Page property change notifications stay suppressed across both the edit and the
                // selection update. The scope closes before the signature message and the focus
                // change.
                using (args.BinderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged()) {

                    // ドラッグデータのアイテム種類で、分岐する
                    switch (itemSourceType) {
                        // Document and Chapter items share the chapter path. Both are handled by
                        // the chapter-level helpers.
                        case DtItemType.Document:
                        case DtItemType.Chapter:
                            // チャプター単位のドラッグドロップ処理を行う
                            if (isDropInside) {
                                // 内部ドラッグドロップ処理を行う
                                editResult = dropInsideChapters(args.BinderStatusViewModel, args.DropInformation);
                            }
                            else {
                                // 外部ドラッグドロップ処理を行う
                                editResult = dropOutsideChapters(args.BinderStatusViewModel, args.DropInformation);
                            }
                            break;
                        // Page items go to the page-level helpers, again split by whether the drag
                        // came from inside this binder.
                        case DtItemType.Page:
                            // ページ単位のドラッグドロップ処理を行う
                            if (isDropInside) {
                                // 内部ドラッグドロップ処理を行う
                                editResult = dropInsidePages(args.BinderStatusViewModel, args.DropInformation);
                            }
                            else {
                                // 外部ドラッグドロップ処理を行う
                                editResult = dropOutsidePages(args.BinderStatusViewModel, args.DropInformation);
                            }
                            break;
                        // None and any unlisted item type are refused with an exception. The catch
                        // below stores it in the args, so the user sees the drop error message.
                        case DtItemType.None:
                        default:
                            throw new System.InvalidOperationException("itemSourceType is invalid");    // NO_TRANS
                    }

                    // 編集結果の正当性を判定する。
                    if (null == editResult) {
                        // A null result is turned into an exception so the selection update below
                        // never runs without edit data. The failure reaches the user through
                        // args.Exception.
                        throw new System.InvalidOperationException("editResult is null");   // NO_TRANS
                    }

                    // 変更後処理を実行する。
                    args.BinderStatusViewModel.GetSelectionEditor().ChangeSelection(
                        selectionEditSet,
                        args.BinderStatusViewModel.GetCacheDataManager(),
                        editResult.BinderCommandKind,
                        editResult.ChangeEventArgs);
                }

                // 安全違反が含まれているかチェックする
                if (editResult.ChangeEventArgs.HasInvalidatedSignatures) {
                    // This path is reached only after a successful edit. The drop still counts as
                    // successful, so view updating is re-enabled here and the user gets a notice
                    // instead of the error handling path.
                    args.BinderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;
                    // 安全違反を検出しました。挿入位置の直後に元の署名者が含まれているか確認して下さい。
                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0199");    // NO_TRANS
                }

                // フォーカスを設定する。
                args.BinderStatusViewModel.SetKeyboardFocusToDocumentItem(args.DropViewType);

                // Success is set only after the edit, the selection change, any notice and the
                // focus change have all completed. A throw from any of those steps leaves it
                // false.
                args.IsSuccess = true;
            }
            catch (Exception ex) {
                // The failure is logged here and logged again by the caller when it rethrows it.
                CDtDefines.Logger.LogErrorException(ex);
                if (null != args) {
                    args.IsSuccess = false;
                    args.Exception = ex;
                }
                else {
                    // Rethrown only when the parameter could not be used as args. The relay
                    // command then sees the exception directly.
                    throw;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.handleDocumentItemDropDataExecute");  // NO_TRANS
            }
            return;
        }

        /// <summary>
        /// 内部のチャプターのドラッグドロップを実施する
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
        /// <param name="i_dropInformation">ドロップ情報</param>
        private static CDtBinderUndoRedoEditResult dropInsideChapters(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtDocumentItemDragInformation i_dropInformation) {

            CDtBinderUndoRedoEditResult returnValue = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.dropInsideChapters",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dropInformation);

                // Only adds logging around the helper. A null result is not checked here but is
                // rejected by handleDocumentItemDropDataExecute.
                returnValue = CDtDocumentItemDragDropHelper.DropInsideChapters(i_binderStatusViewModel, i_dropInformation);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.dropInsideChapters", "Return = {0}", returnValue);   // NO_TRANS
            }

            return returnValue;
        }

        /// <summary>
        /// 外部のチャプターのドラッグドロップを実施する
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
        /// <param name="i_dropInformation">ドロップ情報</param>
        private static CDtBinderUndoRedoEditResult dropOutsideChapters(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtDocumentItemDragInformation i_dropInformation) {

            CDtBinderUndoRedoEditResult returnValue = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.dropOutsideChapters",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dropInformation);

                // Used when the dragged chapters or documents are not this binder's own drag data.
                // The helper produces the undo/redo edit result.
                returnValue = CDtDocumentItemDragDropHelper.DropOutsideChapters(i_binderStatusViewModel, i_dropInformation);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.dropOutsideChapters", "Return = {0}", returnValue);   // NO_TRANS
            }

            return returnValue;
        }

        /// <summary>
        /// 内部のページのドラッグドロップを実施する
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
        /// <param name="i_dropInformation">ドロップ情報</param>
        private static CDtBinderUndoRedoEditResult dropInsidePages(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtDocumentItemDragInformation i_dropInformation) {

            CDtBinderUndoRedoEditResult returnValue = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.dropInsidePages",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dropInformation);

                // Handles pages dragged within this binder. The result's BinderCommandKind and
                // ChangeEventArgs are passed to the selection editor afterwards.
                returnValue = CDtDocumentItemDragDropHelper.DropInsidePages(i_binderStatusViewModel, i_dropInformation);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.dropInsidePages", "Return = {0}", returnValue);   // NO_TRANS
            }

            return returnValue;
        }

        /// <summary>
        /// 外部のページのドラッグドロップを実施する
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
        /// <param name="i_dropInformation">ドロップ情報</param>
        private static CDtBinderUndoRedoEditResult dropOutsidePages(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtDocumentItemDragInformation i_dropInformation) {

            CDtBinderUndoRedoEditResult returnValue = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.dropOutsidePages",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_dropInformation);

                // Handles pages dragged in from outside this binder. Its ChangeEventArgs also
                // supply the invalidated-signature flag checked after the edit.
                returnValue = CDtDocumentItemDragDropHelper.DropOutsidePages(i_binderStatusViewModel, i_dropInformation);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.dropOutsidePages", "Return = {0}", returnValue);   // NO_TRANS
            }

            return returnValue;
        }

        /// <summary>
        /// 他のエディターに移動する前の下処理を行う。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel。</param>
        /// <param name="i_otherEditorData">他エディターに移動するページ情報。</param>
        private static void preprocessForDroppingOutside(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtMovePageFromOtherEditorData i_otherEditorData) {

            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.preprocessForDroppingOutside",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_otherEditorData);

                // Runs for PrepareMoveToOtherPage messages. Any exception is not caught here and
                // propagates to the sender of the message.
                CDtDocumentItemDragDropHelper.PreprocessForDroppingOutside(i_binderStatusViewModel, i_otherEditorData);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.preprocessForDroppingOutside");   // NO_TRANS
            }
        }

        /// <summary>
        /// 他のエディターからページを挿入した後の処理を行う。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel。</param>
        /// <param name="i_otherEditorData">他エディターから挿入するページ情報。</param>
        private static void postprocessForDroppingOutside(
            CDtBinderStatusViewModel i_binderStatusViewModel,
            CDtMovePageFromOtherEditorData i_otherEditorData) {

            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.postprocessForDroppingOutside",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_binderStatusViewModel,
                    i_otherEditorData);

                // Runs for ComplateMoveToOtherPage messages. Like the preprocess step, it lets
                // helper exceptions propagate.
                CDtDocumentItemDragDropHelper.PostprocessForDroppingOutside(i_binderStatusViewModel, i_otherEditorData);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.postprocessForDroppingOutside");   // NO_TRANS
            }
        }

        /// <summary>
        /// ドロップエラーを処理する。
        /// </summary>
        /// <param name="i_exception">例外。</param>
        /// <param name="i_messageInformation">ドキュメント項目のドロップに失敗したときのメッセージ情報。</param>
        private static void handleDocumentItemDropError(
            Exception i_exception,
            Tuple<string, CDtDefines.DtErrorCode> i_messageInformation) {

            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.handleDocumentItemDropError",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_exception,
                    i_messageInformation);

                // The exception and the message text/code pair from getErrorMessageInformation are
                // passed together, so the helper decides how they are shown.
                CDtDocumentItemDragDropHelper.HandleDocumentItemDropError(i_exception, i_messageInformation);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.handleDocumentItemDropError");   // NO_TRANS
            }
        }

        /// <summary>
        /// エラーメッセージ情報を取得する。
        /// </summary>
        /// <param name="i_sourceItemType">ドラッグドロップ操作元のドキュメント項目種類。</param>
        /// <param name="i_effects">ドロップ時の動作。</param>
        /// <returns>ドキュメント項目のドロップに失敗したときのメッセージ情報。</returns>
        private static Tuple<string, CDtDefines.DtErrorCode> getErrorMessageInformation(DtItemType i_sourceItemType, DragDropEffects i_effects) {
            Tuple<string, CDtDefines.DtErrorCode> returnValue = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtDocumentItemDragDropExecutor.getErrorMessageInformation",    // NO_TRANS
                    "Argument1 = {0} : Argument2 = {1}",    // NO_TRANS
                    i_sourceItemType,
                    i_effects);

                // The message depends on both the dragged item type and the drop effects. For
                // example, a failed page drop and a failed chapter drop can get different message
                // information for the same effect.
                returnValue = CDtDocumentItemDragDropHelper.GetErrorMessageInformation(i_sourceItemType, i_effects);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropExecutor.getErrorMessageInformation", "Return = {0}", returnValue);   // NO_TRANS
            }

            return returnValue;
        }
        #endregion 内部メソッド

        #region ドキュメント項目のドロップデータ処理の実行処理で使用する引数クラス

        /// <summary>
        /// ドキュメント項目のドロップデータ処理の実行処理で使用する引数クラス
        /// </summary>
        private class CDtHandleDocumentItemDropDataArgs : EventArgs {
            /// <summary>
            /// バインダー表示状態ViewModel
            /// </summary>
            public CDtBinderStatusViewModel BinderStatusViewModel {
                get;
                set;
            }

            /// <summary>
            /// ドロップ情報
            /// </summary>
            public CDtDocumentItemDragInformation DropInformation {
                get;
                set;
            }

            /// <summary>
            /// ドロップ対象のビューの種類
            /// </summary>
            public DtViewType DropViewType {
                get;
                set;
            }

            /// <summary>
            /// 処理の可否
            /// </summary>
            public bool IsSuccess {
                get;
                set;
            }

            /// <summary>
            /// 例外
            /// </summary>
            public Exception Exception {
                get;
                set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtHandleDocumentItemDropDataArgs() {
                // Gives a blank instance with DropViewType None and no view model or drop data.
                // Nothing in this file creates one this way.
                BinderStatusViewModel = null;
                DropInformation = null;
                DropViewType = DtViewType.None;
                IsSuccess = false;
                Exception = null;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_binderStatusViewModel">バインダー表示状態ViewModel</param>
            /// <param name="i_dropInformation">ドロップ情報</param>
            /// <param name="i_dropViewType">ドロップ対象のビューの種類</param>
            public CDtHandleDocumentItemDropDataArgs(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation, DtViewType i_dropViewType) {
                // IsSuccess starts false and Exception null. If the execute method never runs, the
                // caller reads a silent failure rather than a success.
                BinderStatusViewModel = i_binderStatusViewModel;
                DropInformation = i_dropInformation;
                DropViewType = i_dropViewType;
                IsSuccess = false;
                Exception = null;
            }
            /// <summary>
            /// インスタンスの文字列表現を取得する。
            /// </summary>
            /// <returns>インスタンスの文字列表現。</returns>
            public override string ToString() {

                // Used when the args appear in log output. base.ToString() for an EventArgs
                // subclass gives the type name, and a null Exception is formatted as an empty
                // field.
                return string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "Base: {0}, BinderStatusViewModel: {1}, DropInformation: {2}, DropViewType: {3}, IsSuccess: {4}, Exception: {5}",    // NO_TRANS
                    base.ToString(),
                    BinderStatusViewModel,
                    DropInformation,
                    DropViewType,
                    IsSuccess,
                    Exception);
            }
        }
        #endregion ドキュメント項目のドロップデータ処理の実行処理で使用する引数クラス
    }
}
