/*
 * Runs page drag-and-drop within one editor and between separate editor instances. DoDragDrop
 * packs the selected page indexes, this editor's ID and the edit flags shared by every selected
 * page into a DataObject under a private format. On the receiving side, CanDrop and
 * GetDragDropEffects read that payload back, choose move or copy from the modifier keys, and check
 * edit flags and the drop position. DropPages then sends same-editor drops to MovePageCommand and
 * other drops to MovePageFromOtherEditorCommand. For cross-editor transfers, MoveFromOtherPage on
 * the receiver and MoveToOtherPage on the sender exchange a prepare message and a complete message
 * through a temporary folder. The editor ID from CDtUtility is the key that decides whether
 * dragged data is "own" or "other".
 */
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

using DtDocEditable = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtPagePossibleEdit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// Holds no state of its own; everything a drop needs travels in the DataObject payload or
    /// comes from the view model passed to each call.
    /// </summary>
    public static class CDtDragDropPageExcutor
    {
        /// <summary>
        /// Prefix for the start and end entries this class writes to CDtDefines.Logger.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDragDropPageExcutor";

        // 固定の文字列
        private const string DRAGDROP_DATA_FORMAT = "Selnevel-elroVo-DragDrop-Page-List";
        /// <summary>
        /// Name of the empty file that MoveFromOtherPage creates in the temp folder; the recursive
        /// folder delete in its finally block removes it.
        /// </summary>
        private const string EDITING_LOCK_FILENAME = "lock";

        /// <summary>
        /// Source side of a drag: builds the payload from the current selection and runs the WPF
        /// drag loop, which blocks until the user drops or cancels. Both Move and Copy are offered;
        /// the target narrows this to one effect.
        /// </summary>
        public static void DoDragDrop(
            DependencyObject i_dragSource,
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUtility i_utility,
            Type i_senderViewType)
        {
            if (i_dragSource == null)
            {
                throw new ArgumentNullException("i_dragSource");
            }
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }
            if (i_utility == null)
            {
                throw new ArgumentNullException("i_utility");
            }
            
            // Starts from every flag and ANDs in each selected page's flags, so the payload allows
            // only operations that every dragged page permits. For example, pages with Move|Clone
            // and with Clone give Clone. With no selection the value stays PossibleEditAll.
            DtDocEditable lPagePossibleEdit = DtDocEditable.PossibleEditAll;
            foreach (int lPageIndex in i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs)
            {
                lPagePossibleEdit &= i_commonStatusViewModel.DocumentViewModel.Pages[lPageIndex].PossibleEdit;
            }

            var lDragSource = new CDtSerializablePageModel();
            lDragSource.EditorID = i_utility.GetEditorID();
            lDragSource.PossibleEdit = lPagePossibleEdit;
            // The list is copied, so selection changes during the drag do not alter the indexes
            // the target receives.
            lDragSource.SourcePageIndexList = new List<int>(i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs);
            // MoveToOtherPage later compares this against its caller's view type, so only the view
            // that started the drag answers cross-editor messages.
            lDragSource.SenderViewType = i_senderViewType;

            DataObject lDataObject = new DataObject();
            // Stored under DRAGDROP_DATA_FORMAT, which is the key IsPageItemDragData and
            // GetDragDropPageModel look for.
            SetData(lDataObject, lDragSource);

            try
            {
                // ドラッグ＆ドロップ中は、デバイス設定の更新を行わない様にする
                using (i_commonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange())
                {
                    // The disabling scope is disposed when this call returns or throws, so device
                    // settings updates are held off for exactly the length of the drag.
                    DragDrop.DoDragDrop(
                        i_dragSource,
                        lDataObject,
                        DragDropEffects.Move | DragDropEffects.Copy);
                }
            }
            catch (COMException e)
            {
                // DoDragDropで取得できなかった時
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// Puts the page model into the data object under the private format; GetDragDropPageModel
        /// casts the same object back out.
        /// </summary>
        public static void SetData(IDataObject i_dataObject, CDtSerializablePageModel i_pageModel)
        {
            if (i_dataObject == null)
            {
                throw new ArgumentNullException("i_dataObject");
            }
            if (i_pageModel == null)
            {
                throw new ArgumentNullException("i_pageModel");
            }

            i_dataObject.SetData(DRAGDROP_DATA_FORMAT, i_pageModel);
        }

        /// <summary>
        /// ページ操作のドラッグデータか判定する。
        /// </summary>
        /// <param name="i_dragData"> 探索対象のドラッグデータ</param>
        /// <returns>ページ操作のドラッグデータかどうか。</returns>
        /// <exception cref="System.ArgumentNullException">i_dragDataがnull</exception>
        public static bool IsPageItemDragData(IDataObject i_dragData)
        {
            bool lReturn = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".IsPageItemDragData", "Argument1 = {0}", i_dragData);

                if (i_dragData == null)
                {
                    throw new ArgumentNullException("i_dragData");
                }

                if (i_dragData != null)
                {
                    // Checks only that the format is present; it does not check that the stored
                    // object is a CDtSerializablePageModel.
                    lReturn = i_dragData.GetDataPresent(DRAGDROP_DATA_FORMAT);
                }
            }
            finally
            {
                // Runs even when the null check throws, so the log shows the return value as false
                // in that case.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".IsPageItemDragData", "Return = {0}", lReturn);
            }

            return lReturn;
        }

        /// <summary>
        /// ドラッグドロップのページ情報を取得します。
        /// </summary>
        /// <param name="i_dragData">ドラッグデータ</param>
        /// <returns>ページ情報、取得できなかった場合はnull。</returns>
        /// <exception cref="System.ArgumentNullException">i_dragDataがnull</exception>
        public static CDtSerializablePageModel GetDragDropPageModel(IDataObject i_dragData)
        {
            // Callers must handle a null result, which occurs when the format is absent.
            if (i_dragData == null)
            {
                throw new ArgumentNullException("i_dragData");
            }

            CDtSerializablePageModel lReturn = null;
            IDataObject lDataObject = i_dragData;
            if (lDataObject.GetDataPresent(DRAGDROP_DATA_FORMAT))
            {
                // The as cast also yields null when the stored object has another type, instead of
                // throwing.
                lReturn = lDataObject.GetData(DRAGDROP_DATA_FORMAT) as CDtSerializablePageModel;
            }
            return lReturn;
        }

        /// <summary>
        /// Target side of a drop. It recomputes the effect with the same rules CanDrop uses, writes
        /// that effect into the event args so the source sees it, and then runs the matching edit
        /// command.
        /// </summary>
        public static void DropPages(
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUtility i_utility,
            DragEventArgs i_dragEvenArgs,
            int i_dropToPageIndex)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".DropPages",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", 
                    i_commonStatusViewModel, 
                    i_utility, 
                    i_dragEvenArgs, 
                    i_dropToPageIndex);

                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }
                if (i_dragEvenArgs == null)
                {
                    throw new ArgumentNullException("i_dragEvenArgs");
                }

                // ドロップデータの探索
                CDtSerializablePageModel lPageModel = GetDragDropPageModel(i_dragEvenArgs.Data);
                bool lIsOwnDraggedData = false;

                string lEditorId = i_utility.GetEditorID();
                // Static string.Equals compares the IDs ordinally, the same test IsOwnDragData
                // uses.
                if (string.Equals(lEditorId, lPageModel.EditorID))
                {
                    lIsOwnDraggedData = true;
                }
         
                bool lIsCopy = true;

                // DragDropのエフェクトを設定
                i_dragEvenArgs.Effects = GetDragDropEffects(i_dragEvenArgs, i_utility, i_commonStatusViewModel, i_dropToPageIndex);
                // Only an exact Copy effect marks the drop as a copy; Move gives false.
                lIsCopy = (i_dragEvenArgs.Effects == DragDropEffects.Copy);

                if (lIsOwnDraggedData)
                {
                    // A same-editor drop needs only the index list, because the pages are already
                    // in this document.
                    dropPagesFromSameEditor(i_commonStatusViewModel, lPageModel.SourcePageIndexList, i_dropToPageIndex, lIsCopy);
                }
                else
                {
                    // A drop from another editor passes the whole DataObject, since the pages have
                    // to be fetched from the other instance.
                    dropPagesFromOtherEditor(i_commonStatusViewModel, i_dragEvenArgs.Data, i_dropToPageIndex, lIsCopy);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // ドロップエフェクトの動作を防ぐため、Noneで初期化する
                i_dragEvenArgs.Effects = DragDropEffects.None;

                // 発生した例外をそのままthrowし上位に流す
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".DropPages");
            }
        }

        /// <summary>
        /// ドロップを受け付けるか判定する。
        /// </summary>
        /// <param name="i_commonStatusViewModel">判定に使用する情報</param>
        /// <param name="i_utility"></param>
        /// <param name="i_dragEvenArgs"></param>
        /// <param name="i_dropToPageIndex"></param>
        /// <returns>ドロップを受け付ける場合はtrue</returns>
        public static bool CanDrop(
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUtility i_utility,
            DragEventArgs i_dragEvenArgs,
            int i_dropToPageIndex)
        {
            bool lReturn = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".CanDrop");

                // Drag-over check: true whenever the full effect computation returns anything but
                // None.
                DragDropEffects lDragDropEffects = GetDragDropEffects(i_dragEvenArgs, i_utility, i_commonStatusViewModel, i_dropToPageIndex);
                lReturn = (lDragDropEffects != DragDropEffects.None);
            }
            catch (Exception e)
            {
                // Any exception, including a null argument, is logged and reported as "cannot
                // drop" rather than thrown.
                CDtDefines.Logger.LogErrorException(e);
                lReturn = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CanDrop");
            }
            return lReturn;
        }

        /// <summary>
        /// Lighter overload that applies only the modifier-key rule, with no permission or position
        /// checks. A null event or non-page data gives None; a null utility makes IsOwnDragData
        /// throw.
        /// </summary>
        public static DragDropEffects GetDragDropEffects(DragEventArgs i_dragEventArgs, CDtUtility i_utility)
        {
            DragDropEffects lReturn = DragDropEffects.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetDragDropEffects", "Argument1 = {0}", i_dragEventArgs);

                if (i_dragEventArgs != null
                    && IsPageItemDragData(i_dragEventArgs.Data))
                {
                    bool lIsOwnDragData = IsOwnDragData(i_dragEventArgs.Data, i_utility);

                    // getDragDropEffects writes Effects as a side effect, and the result is read
                    // back from the event args.
                    getDragDropEffects(lIsOwnDragData, i_dragEventArgs);
                    lReturn = i_dragEventArgs.Effects;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetDragDropEffects", "Return = {0}", lReturn);
            }
            return lReturn;
        }

        /// <summary>
        /// Full drop check, done in order: the key-state rule picks the kind; the kind sets the
        /// flag the payload must carry; a same-editor move must actually change the order; the
        /// payload must have that flag; and the page before the insert point must allow Decompose.
        /// </summary>
        public static DragDropEffects GetDragDropEffects(
            DragEventArgs i_dragEventArgs, 
            CDtUtility i_utility, 
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel, 
            int i_dropPageIndex)
        {
            DragDropEffects lReturn = DragDropEffects.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetDragDropEffects", "Argument1 = {0}", i_dragEventArgs);

                if (i_dragEventArgs == null)
                {
                    throw new ArgumentNullException("i_dragEventArgs");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }

                // The switch below replaces this with Clone for either copy kind or Move for
                // either move kind.
                DtDocEditable lCanInsertEditMask = 0;

                bool lReturnCanMove = true;

                if ((i_dragEventArgs != null)
                    && IsPageItemDragData(i_dragEventArgs.Data))
                {
                    bool lIsOwnDragData = IsOwnDragData(i_dragEventArgs.Data, i_utility);
                    CDtSerializablePageModel lPageModel = GetDragDropPageModel(i_dragEventArgs.Data);

                    // DragDropのエフェクトを設定
                    if (lReturnCanMove)
                    {
                        DtDropKind lDropType = getDragDropEffects(lIsOwnDragData, i_dragEventArgs);
                        lReturn = i_dragEventArgs.Effects;

                        switch (lDropType)
                        {
                            case DtDropKind.CopyToSelf:
                                lCanInsertEditMask = DtDocEditable.Clone;
                                break;

                            case DtDropKind.MoveToSelf:
                                lCanInsertEditMask = DtDocEditable.Move;
                                // Only same-editor moves go through canMovePages, because dropping
                                // a contiguous block onto itself or just after itself would leave
                                // the order unchanged.
                                lReturnCanMove = canMovePages(i_dropPageIndex, i_commonStatusViewModel, lPageModel);
                                break;

                            case DtDropKind.CopyToOther:
                                lCanInsertEditMask = DtDocEditable.Clone;
                                break;

                            case DtDropKind.MoveToOther:
                                lCanInsertEditMask = DtDocEditable.Move;
                                break;
                        }
                    }

                    if (lReturnCanMove)
                    {
                        // PossibleEdit is the intersection built in DoDragDrop, so every dragged
                        // page must carry the required flag.
                        lReturnCanMove = lPageModel.PossibleEdit.HasFlag(lCanInsertEditMask);
                    }

                    if (lReturnCanMove)
                    {
                        // Example: dropping at index 3 checks Pages[2]. Dropping at 0 gives -1,
                        // which checks Pages[0] when the document has pages and allows the drop
                        // when it is empty.
                        int lInsertToPageIndex = i_dropPageIndex;
                        // 前後が結合元ページだったら不可
                        --lInsertToPageIndex;
                        if (0 <= lInsertToPageIndex)
                        {
                            lReturnCanMove = i_commonStatusViewModel.DocumentViewModel.Pages[lInsertToPageIndex].PossibleEdit.HasFlag(DtDocEditable.Decompose);
                        }
                        else if (lInsertToPageIndex == -1)
                        {
                            int lDocPageCount = i_commonStatusViewModel.DocumentViewModel.PageCount;
                            if (lDocPageCount > 0)
                            {
                                lReturnCanMove = i_commonStatusViewModel.DocumentViewModel.Pages[0].PossibleEdit.HasFlag(DtDocEditable.Decompose);
                            }
                        }
                    }

                    if (!lReturnCanMove)
                    {
                        // Only the return value is forced to None here; i_dragEventArgs.Effects
                        // keeps what getDragDropEffects set. DropPages assigns the return value
                        // back to Effects, but CanDrop does not.
                        lReturn = DragDropEffects.None;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetDragDropEffects", "Return = {0}", lReturn);
            }
            return lReturn;
        }

        /// <summary>
        /// 自分のページ操作のドラッグデータか判定する。
        /// </summary>
        /// <param name="i_dragData"> 探索対象のドラッグデータ</param>
        /// <param name="i_utility">エディタID取得用</param>
        /// <returns>自分のページ操作のドラッグデータかどうか。</returns>
        public static bool IsOwnDragData(IDataObject i_dragData, CDtUtility i_utility)
        {
            bool lReturn = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".IsOwnDragData", "Argument1 = {0}", i_dragData);

                if (i_dragData == null)
                {
                    throw new ArgumentNullException("i_dragData");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }

                // A missing or wrongly typed payload yields null, and the result is then false.
                CDtSerializablePageModel lPageModel = GetDragDropPageModel(i_dragData);
                if (lPageModel != null)
                {
                    string lEditorId = i_utility.GetEditorID();
                    // True only when the payload's editor ID equals this editor's ID under an
                    // ordinal comparison.
                    if (string.Equals(lPageModel.EditorID, lEditorId))
                    {
                        lReturn = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".IsOwnDragData", "Return = {0}", lReturn);
            }
            return lReturn;
        }

        /// <summary>
        /// Receiver side of a cross-editor transfer. It creates a temp folder, sends a prepare
        /// message naming that folder to the editor that started the drag, runs a command that
        /// inserts at the drop index from the folder, and then sends a complete message. It returns
        /// the command paired with its result.
        /// </summary>
        public static CDtUndoRedoEditPageCommandSet MoveFromOtherPage(
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUtility i_utility,
            bool i_isCopy,
            int i_dropToPageIndex,
            IDataObject i_dataObject)
        {
            CDtUndoRedoEditPageCommandSet lReturn = null;

            String lTempFolderPath = String.Empty;
            string lTempFileName = string.Empty;

            try
            {
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }
                if (i_dataObject == null)
                {
                    throw new ArgumentNullException("i_dataObject");
                }

                // DragDropのペイロードからPageModelを取得
                CDtSerializablePageModel lPageModel = GetDragDropPageModel(i_dataObject);

                // The temp folder is deleted in the finally block on both success and failure.
                lTempFolderPath = CDtUtility.GetLocalTempPathAndCreateFolder("IntegrateEditor");

                lTempFileName = System.IO.Path.Combine(lTempFolderPath, EDITING_LOCK_FILENAME);
                
                // Creates, or truncates to empty, the lock file inside the temp folder.
                using (System.IO.StreamWriter lWriter = new System.IO.StreamWriter(lTempFileName))
                {                    
                }

                // The lock file stays open for reading through the whole prepare, insert and
                // complete sequence.
                using (System.IO.StreamReader lReader = new System.IO.StreamReader(lTempFileName))
                {
                    // 相手エディタに移動準備を通知
                    var lComunicationData = new CDtEditorComunicationData();
                    lComunicationData.ComunicationKind = DtComunicationKind.PrepareMoveToOtherPage;
                    // The destination of the messages is the editor named in the payload, which
                    // started the drag; the source is this editor.
                    lComunicationData.DestinationEditorID = lPageModel.EditorID;
                    lComunicationData.SourceEditorID = i_utility.GetEditorID();
                    // Carries the original DataObject so the other editor can read the page
                    // indexes back. It also carries the shared folder, the copy flag and the
                    // sender's view type for matching.
                    lComunicationData.ComunicationData = new CDtMovePageFromOtherEditorData(i_dataObject, lTempFolderPath, i_isCopy, lPageModel.SenderViewType);

                    // The prepare message is sent before the command runs, with the same folder
                    // path that the command arguments receive.
                    i_commonStatusViewModel.RequestCommunicationEditor(lComunicationData);

                    // ページ移動コマンド生成
                    CDtOtherEditorMovePageArgs lOdteArgs = new CDtOtherEditorMovePageArgs(i_dropToPageIndex, lTempFolderPath);
                    var lCommand = new CDtUndoRedoOtherEditorMovePageCommand(
                                                    i_commonStatusViewModel.ModeManager.CurrentEditingModeKey,
                                                    i_commonStatusViewModel.DocumentViewModel);
                    var lCommandResult = lCommand.Do(lOdteArgs);

                    // When signatures were invalidated, the user is shown message MG_ITE_0126 with
                    // error code ITE 31, and the transfer carries on.
                    if (lCommandResult.ChangeEventArgs.HasInvalidatedSignatures)
                    {
                        CDtMessageBox.ShowMessageBox("MG_ITE_0126", new string[] { CDtMessageBox.FormatErrorCode("ITE", 31) });
                    }

                    try
                    {
                        // 相手エディタに完了を通知
                        lComunicationData.ComunicationKind = DtComunicationKind.ComplateMoveToOtherPage;
                        i_commonStatusViewModel.RequestCommunicationEditor(lComunicationData);
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);

                        // When the complete message fails, the insert is undone before rethrowing,
                        // so this document does not keep the pages.
                        lCommand.Undo();
                        throw;
                    }

                    lReturn = new CDtUndoRedoEditPageCommandSet(lCommand, lCommandResult);
                }
            }
            finally
            {
                // 必ず一時ファイルを削除
                if (System.IO.Directory.Exists(lTempFolderPath))
                {
                    // Recursive delete removes the lock file along with any files in the folder.
                    // An empty path means the folder was never created, and Exists is then false.
                    System.IO.Directory.Delete(lTempFolderPath, true);
                }
            }

            return lReturn;
        }

        /// <summary>
        /// 他のデジWDTエディタから貼り付けを直接実行することを通知を受け付ける処理
        /// </summary>
        /// <param name="i_commonStatusViewModel"></param>
        /// <param name="i_editorComunicationData"></param>
        /// <param name="i_uiDispatcher"></param>
        public static CDtUndoRedoEditPageCommandSet MoveToOtherPage(
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtEditorComunicationData i_editorComunicationData,
            Dispatcher i_uiDispatcher,
            Type i_callClass)
        {
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }
            if (i_editorComunicationData == null)
            {
                throw new ArgumentNullException("i_editorComunicationData");
            }
            if (i_uiDispatcher == null)
            {
                throw new ArgumentNullException("i_uiDispatcher");
            }

            CDtUndoRedoEditPageCommandSet lReturn = null;
            Type lDataType = i_editorComunicationData.ComunicationKind.GetType();
            // A kind of any other type falls through, and nothing is done.
            if (lDataType == typeof(DtComunicationKind))
            {
                DtComunicationKind lComunicationKind = (DtComunicationKind)i_editorComunicationData.ComunicationKind;

                if (lComunicationKind == DtComunicationKind.PrepareMoveToOtherPage)
                {
                    CDtMovePageFromOtherEditorData lData = i_editorComunicationData.ComunicationData as CDtMovePageFromOtherEditorData;
                    if (lData.SenderViewType == i_callClass)
                    {
                        CDtSerializablePageModel lPageModel = GetDragDropPageModel(lData.DataObject);

                        var lTempPath = lData.TempfolderPath;
                        // The index list is copied before the lambda captures it, so the
                        // background export does not share the payload's list.
                        IList<int> lExportPageIndex = new List<int>(lPageModel.SourcePageIndexList);

                        // この関数はコピー側の操作と他のデジWDTエディタから非同期で呼び出された前提
                        CDtModelTaskFactory.RunNew(i_commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler,
                            () => { i_commonStatusViewModel.DocumentViewModel.DocumentModel.ExportPortionDocument(lTempPath, lExportPageIndex); });
                    }
                }
                else if (lComunicationKind == DtComunicationKind.ComplateMoveToOtherPage)
                {
                    CDtMovePageFromOtherEditorData lData = i_editorComunicationData.ComunicationData as CDtMovePageFromOtherEditorData;
                    if (lData.SenderViewType == i_callClass)
                    {
                        // このメソッドはボタンやコマンドからではなく他のデジWDTエディタから非同期に呼び出されているため、
                        // Dispatcherを使用して非同期でページ削除を実行する
                        if (!lData.IsCopy)
                        {
                            // BeginInvoke only queues the delete, so exceptions inside the lambda
                            // cannot reach this caller; that is why they are logged there.
                            i_uiDispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    i_commonStatusViewModel.CommonEditCommands.DeletePagesExecute(true, null, null);
                                }
                                catch (Exception e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                            }));
                        }
                    }
                }
            }

            return lReturn;
        }

        #region プライベートメソッド

        /// <summary>
        /// Wraps the source indexes, the target index and the copy flag for the document's
        /// MovePageCommand.
        /// </summary>
        private static void dropPagesFromSameEditor(
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            IList<int> i_sourcePageIndex,
            int i_dropToPageIndex,
            bool i_isCopy)
        {
            CDtMovePageArgs lArg = new CDtMovePageArgs(i_sourcePageIndex, i_dropToPageIndex, i_isCopy);
            i_commonStatusViewModel.CommonEditCommands.MovePageCommand.Execute(lArg);
        }

        /// <summary>
        /// Hands the raw DataObject to MovePageFromOtherEditorCommand, because the pages belong to
        /// another editor instance.
        /// </summary>
        private static void dropPagesFromOtherEditor(
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            IDataObject i_dataObject,
            int i_dropToPageIndex,
            bool i_isCopy)
        {
            ViewModel.CDtMovePageFromOtherEditorArgs lArg = new ViewModel.CDtMovePageFromOtherEditorArgs(i_dataObject, i_dropToPageIndex, i_isCopy);

            i_commonStatusViewModel.CommonEditCommands.MovePageFromOtherEditorCommand.Execute(lArg);
        }

        // ページの移動が行われるか
        private static bool canMovePages(
            int i_moveToPageIndex,
            ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtSerializablePageModel i_pageModel)
        {
            bool lReturn = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".canMovePages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_moveToPageIndex, i_commonStatusViewModel);

                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }

                // Sorting a copy keeps the payload's own list in its original order.
                var lPageList = new List<int>(i_pageModel.SourcePageIndexList);

                if (!lReturn)
                {
                    lPageList.Sort();

                    // 選択ページの開始&終了ページのチェック
                    if (lPageList.Count > 0)
                    {
                        int lExpectedEntry = lPageList[0];
                        // 移動するページ
                        foreach (var lEntry in lPageList)
                        {
                            // 移動するページに連続性がなければ終了
                            if (lExpectedEntry != lEntry)
                            {
                                // Any gap in the sorted indexes means the move regroups the pages,
                                // so it always changes the order.
                                lReturn = true;
                                break;
                            }
                            lExpectedEntry++;
                        }
                    }
                    if (!lReturn)
                    {
                        // For a contiguous block, dropping onto one of its own indexes leaves the
                        // order as it is.
                        lReturn = !lPageList.Contains(i_moveToPageIndex);
                        if (lReturn)
                        {
                            int lLastIndex = 0;
                            foreach (var lEntry in lPageList)
                            {
                                // On the sorted list this is simply the last element.
                                lLastIndex = Math.Max(lEntry, lLastIndex);
                            }
                            // object.Equals on the boxed ints compares their values, so a drop
                            // right after the block is treated as no change.
                            lReturn = !object.Equals(lLastIndex + 1, i_moveToPageIndex);
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".canMovePages", "Return = {0}", lReturn);
            }

            return lReturn;
        }

        /// <summary>
        /// Applies the modifier-key rule and writes the chosen effect into the event args. Within
        /// this editor the default is a move and Ctrl makes it a copy. From another editor the
        /// default is a copy and Shift makes it a move.
        /// </summary>
        private static DtDropKind getDragDropEffects(bool i_isOwnDragData, DragEventArgs i_dragEventArgs)
        {
            DtDropKind lReturn = DtDropKind.None;
            if (i_isOwnDragData)
            {
                if (i_dragEventArgs.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                {
                    lReturn = DtDropKind.CopyToSelf;
                    i_dragEventArgs.Effects = DragDropEffects.Copy;
                }
                else
                {
                    lReturn = DtDropKind.MoveToSelf;
                    i_dragEventArgs.Effects = DragDropEffects.Move;
                }
            }
            else
            {
                if (i_dragEventArgs.KeyStates.HasFlag(DragDropKeyStates.ShiftKey))
                {
                    lReturn = DtDropKind.MoveToOther;
                    i_dragEventArgs.Effects = DragDropEffects.Move;
                }
                else
                {
                    lReturn = DtDropKind.CopyToOther;
                    i_dragEventArgs.Effects = DragDropEffects.Copy;
                }
            }
            return lReturn;
        }
        #endregion

        #region プライベート列挙型
        /// <summary>
        /// Outcome of the key-state rule; getDragDropEffects returns one of the four real kinds and
        /// never None.
        /// </summary>
        private enum DtDropKind
        {
            None,
            MoveToSelf,
            CopyToSelf,
            MoveToOther,
            CopyToOther
        }
        #endregion
    }
}
