/*
 * Decides and carries out drag-and-drop behaviour for cabinet, folder, category, file, recycle-bin
 * and search-condition targets in the browser. UpdateEffects is the feedback path: it sorts the
 * drop target by runtime type and hands it to a private evaluator, which reads the IDataObject
 * formats, the "BrowserDataFormat" CDtClipboardData payload, the pressed keys and the allowed
 * DragEffects to pick None, Copy or Move. Each public Drop* method reruns the matching evaluator
 * and stops on None. Otherwise it writes the chosen effect into the payload's ClipboardMode and
 * passes the work to the PDF delegates, the paste routine, CopyMoveData or
 * copyMoveDataForSpecifiedFolder. DragEndProcess runs after the drag source finishes: it logs the
 * tolerated exceptions and clears per-drag state in checkAfterDrop. State shared between these
 * calls lives on LogicStatus, above all IsChangePdfUniteCursor, FeedBackEffects, OuterDropResult
 * and the drop lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットコマンドで利用する共通メソッドが定義されたクラスです。
    /// </summary>
    internal static class CDtDragAndDropCommandUtility
    {
        /// <summary>
        /// 元のデータに対するドロップ先の状態の反映
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のアイテム</param>
        /// <returns>結果報告</returns>
        internal static DragDropEffects UpdateEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            // The checks run in a fixed order: null inputs, then property editing, then a missing
            // data object, then search-condition targets, and only then the fax-library test.
            // Search conditions are handled before IsFaxLibraryActive is checked, so they can
            // still be reordered while the fax library is active. Every other target type gets
            // None there.
            DragDropEffects effects = DragDropEffects.None;
            if (i_logicViewModel == null || i_commandParameter == null || i_targetViewItemInfo == null)
            {
                effects = DragDropEffects.None;
                return effects;
            }
            // While a property is being edited, every drop is refused before any evaluator runs,
            // so nothing reads the data object in that state.
            if ((i_logicViewModel.Agent.Browser.Status).IsEditProperty)
            {
                effects = DragDropEffects.None;
                return effects;
            }
            IDataObject dataObject = i_commandParameter.Args.DataObject;
            if (dataObject == null)
            {
                effects = DragDropEffects.None;
                return effects;
            }
            // A search-condition target only ever gets Move or None from
            // updateSearchConditionDataEffects. The PDF-unite cursor flag is cleared, because that
            // cursor applies only to file items.
            if (i_targetViewItemInfo is CDtSearchConditionData)
            {
                effects = updateSearchConditionDataEffects(i_commandParameter, i_targetViewItemInfo);
                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
                return effects;
            }
            // This early return, and the Outlook branch below, leave IsChangePdfUniteCursor as it
            // was, unlike the target branches that follow.
            if (i_logicViewModel.Agent.NavigationHelper.IsFaxLibraryActive) //ファクスライブラリ未サポート
            {
                return DragDropEffects.None;
            }
            // Outlook items are refused on every remaining target type, before any type-specific
            // evaluator is consulted.
            if (CDtDataImportUtility.IsOutlookItem(dataObject))
            {
                effects = DragDropEffects.None;
            }
            else if (i_targetViewItemInfo is CDtRecycleBin || i_targetViewItemInfo is CDtCategoryRecycleBin)
            {
                // Recycle-bin and category recycle-bin targets share one evaluator, which yields
                // either Move or None.
                effects = updateRecycleBinEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
            }
            else if (i_targetViewItemInfo is CDtFolderItemWrapper || i_targetViewItemInfo is CDtCabinet)
            {
                // Folder items and cabinets both go through updateCabinetFolderItemEffects. That
                // method resolves the tree item the drop lands on and refuses the drop when no
                // tree item can be found.
                effects = updateCabinetFolderItemEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
            }
            else if (i_targetViewItemInfo is CDtCategorySearchItemWrapper || i_targetViewItemInfo is CDtCategory)
            {
                // Categories use the same folder evaluator. Inside it, the category case adds two
                // rules: folders cannot be dropped, and each dropped file path must exist.
                effects = updateCabinetFolderItemEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
            }
            else if (i_targetViewItemInfo is CDtFileItemWrapper)
            {
                // Only the file-item branch leaves the cursor flag alone here, because the
                // evaluator chain it starts (updateFileItemEffectsFromBrowser, then
                // updateDropTargetEffects) sets or clears IsChangePdfUniteCursor itself. This
                // overload takes the logic view model first, and it differs from the overload that
                // takes the command parameter first.
                effects = updateFileItemEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
            }
            else
            {
                // An unrecognised target type keeps the initial None and clears the cursor flag.
                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
            }
            return effects;
        }

        /// <summary>
        /// フォルダアイテムへのドロップ処理
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のアイテム</param>
        /// <param name="i_folderShortcutTreeItemViewModel">フォルダショートカット紐づけ先のツリーアイテム</param>
        /// <param name="i_isImportFolderShortcut">受領資料フォルダへのショートカット借用時フラグ</param>
        /// <returns>ドロップ結果</returns>
        [System.Security.SecurityCritical]
        internal static DragDropEffects DropCabinetFolderItem(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo, CDtTreeItemViewModel i_folderShortcutTreeItemViewModel, bool i_isImportFolderShortcut)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtDragDropArgs>>(i_commandParameter, "i_commandParameter");
            }
            if (i_targetViewItemInfo == null)
            {
                i_targetViewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_targetViewItemInfo, "i_targetViewItemInfo");
            }
            // The effect is computed again at drop time rather than taken from earlier feedback.
            // When i_isImportFolderShortcut is true, the target is judged with the file-item
            // evaluator that takes the logic view model first; otherwise the cabinet-folder
            // evaluator is used.
            var effects = DragDropEffects.None;
            if (i_isImportFolderShortcut)
            {
                effects = updateFileItemEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
            }
            else
            {
                effects = updateCabinetFolderItemEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
            }
            // A None result means nothing is executed, and None is returned to the caller.
            if (effects != DragDropEffects.None)
            {
                var clipBoardData = default(CDtClipboardData);
                var dropTargetTreeViewModel = default(CDtTreeItemViewModel);
                // The supplied shortcut tree item is used only when the flag is set and the item
                // is not null. In every other case the target comes from
                // GetDropTargetTreeViewModel, which can return null for panes other than
                // Navigation and FileList.
                if (i_isImportFolderShortcut && i_folderShortcutTreeItemViewModel != null)
                {
                    dropTargetTreeViewModel = i_folderShortcutTreeItemViewModel;
                }
                else
                {
                    dropTargetTreeViewModel = GetDropTargetTreeViewModel(i_logicViewModel, i_commandParameter.Args, i_targetViewItemInfo);
                }

                // The payload is read only when the "BrowserDataFormat" format is offered.
                // ClipboardMode is overwritten with the decided effect so that the later copy,
                // move or PDF step can tell which operation was chosen.
                if (new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats()).Contains("BrowserDataFormat"))
                {
                    clipBoardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                    if (clipBoardData != null)
                    {
                        clipBoardData.ClipboardMode = effects;
                    }
                }

                // Browser-sourced payloads go only to the PDF delegates. Move is tested before
                // Copy, so an effect carrying both bits would run the extract delegate. If the
                // matching delegate is null, nothing is done and the computed effect is still
                // returned.
                if (clipBoardData != null && clipBoardData.DragSourceType.Equals(DtDragSourceType.Browser))
                {
                    if ((effects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        if (i_logicViewModel.ExecutePdfExtractDelegate != null)
                        {
                            i_logicViewModel.Agent.Invoke(i_logicViewModel.ExecutePdfExtractDelegate, i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, clipBoardData);
                        }
                    }
                    else if ((effects & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                        if (i_logicViewModel.ExecutePdfCopyDelegate != null)
                        {
                            i_logicViewModel.Agent.Invoke(i_logicViewModel.ExecutePdfCopyDelegate, i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, clipBoardData);
                        }
                    }
                }
                else
                {
                    // copyMoveInSide is true only for a normal folder drop made in the FileList
                    // pane. It is passed to CopyMoveData as its in-list flag, and a shortcut drop
                    // always passes false.
                    var copyMoveInSide = false;
                    // 受領資料ツリーにドロップしたかどうかを判定
                    if (!i_isImportFolderShortcut)
                    {
                        if (DtPaneType.FileList.Equals(i_commandParameter.Args.DropPane))
                        {
                            copyMoveInSide = true;
                        }
                    }

                    // For the two paste command ids, executeFilePasteForDragAndDropContext
                    // replaces effects with Move for EditFile_Paste or Copy for
                    // EditFile_Paste_Available, or with None on its early exits. Any other id
                    // calls CopyMoveData and keeps the evaluator's effect.
                    if (DtCommandId.EditFile_Paste.Equals((i_commandParameter).Id) || DtCommandId.EditFile_Paste_Available.Equals((i_commandParameter).Id))
                    {
                        effects = executeFilePasteForDragAndDropContext(i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, false);
                    }
                    else
                    {
                        CDtFileFolderCommandUtility.CopyMoveData(i_commandParameter.Args.DataObject, i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, copyMoveInSide, i_commandParameter.Args.DropPane);
                    }
                }
            }

            return effects;
        }

        /// <summary>
        /// ごみ箱アイテムへのドロップ処理
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のアイテム</param>
        /// <returns>ドロップ結果</returns>
        internal static DragDropEffects DropRecycleBin(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtDragDropArgs>>(i_commandParameter, "i_commandParameter");
            }
            if (i_targetViewItemInfo == null)
            {
                i_targetViewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_targetViewItemInfo, "i_targetViewItemInfo");
            }
            // updateRecycleBinEffects returns only Move or None, so a recycle-bin drop never
            // copies.
            var effects = updateRecycleBinEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo);
            if (effects != DragDropEffects.None)
            {
                var dropTargetTreeViewModel = GetDropTargetTreeViewModel(i_logicViewModel, i_commandParameter.Args, i_targetViewItemInfo);
                // Unlike DropCabinetFolderItem, the payload is fetched here without a GetFormats
                // check. When the result is not a CDtClipboardData, ClipboardMode is simply left
                // unchanged.
                var clipBoardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                if (clipBoardData != null)
                {
                    clipBoardData.ClipboardMode = effects;
                }
                // The same paste routing as DropCabinetFolderItem applies. The non-paste path
                // always passes false as the in-list flag, whatever the pane.
                if (DtCommandId.EditFile_Paste.Equals((i_commandParameter).Id) || DtCommandId.EditFile_Paste_Available.Equals((i_commandParameter).Id))
                {
                    effects = executeFilePasteForDragAndDropContext(i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, false);
                }
                else
                {
                    CDtFileFolderCommandUtility.CopyMoveData(i_commandParameter.Args.DataObject, i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, false, i_commandParameter.Args.DropPane);
                }
            }
            return effects;
        }

        /// <summary>
        /// ファイルアイテムへのドロップ処理
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のアイテム</param>
        /// <returns>ドロップ結果</returns>
        internal static DragDropEffects DropFileItem(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtDragDropArgs>>(i_commandParameter, "i_commandParameter");
            }
            if (i_targetViewItemInfo == null)
            {
                i_targetViewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_targetViewItemInfo, "i_targetViewItemInfo");
            }
            // This is the overload that takes the command parameter first. It applies the
            // Browser-source upload and shortcut rules and always sets or clears
            // IsChangePdfUniteCursor through updateFileItemEffectsAndPdfCursor. It can return
            // Copy|Move (3).
            var effects = updateFileItemEffects(i_commandParameter, i_targetViewItemInfo, i_logicViewModel);
            if (effects != DragDropEffects.None)
            {
                bool linkFlg = false;
                CDtClipboardData clipboardData = null;
                CDtTreeItemViewModel linkViewModel = null;
                // The destination folder for everything but link drops is the selected navigation
                // node, not a tree item derived from the drop pane.
                var toTreeViewModel = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats()).Contains("BrowserDataFormat"))
                {
                    clipboardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                    if (clipboardData != null)
                    {
                        clipboardData.ClipboardMode = effects;
                    }
                }
                // When the target's leaf name passes IsIwlf, the real destination is the linked
                // folder that getlinkViewModel resolves. If no folder is found, the drop ends with
                // None before any payload work (that helper may already have shown a message).
                if (i_targetViewItemInfo != null && CDtBrowserCheckUtility.IsIwlf(i_targetViewItemInfo.FileLeafName))
                {
                    linkViewModel = getlinkViewModel(i_logicViewModel, i_targetViewItemInfo, toTreeViewModel);
                    if (linkViewModel == null)
                    {
                        return DragDropEffects.None;
                    }
                    linkFlg = true;
                }

                // A Browser-sourced payload always ends in this block with the PDF handler. Any
                // link folder found above is passed along, and the non-link copy/move code below
                // is never reached.
                if (clipboardData != null)
                {
                    if (clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                    {
                        if (effects != DragDropEffects.None)
                        {
                            // These tests use exact equality. KeyStates of ShiftKey (4) gives Move
                            // and ControlKey (8) gives Copy, but ShiftKey|LeftMouseButton (5)
                            // matches neither, so the evaluator's value, possibly Copy|Move, is
                            // kept.
                            if (i_commandParameter.Args.KeyStates == DragDropKeyStates.ShiftKey)
                            {
                                effects = DragDropEffects.Move;
                            }
                            else if (i_commandParameter.Args.KeyStates == DragDropKeyStates.ControlKey)
                            {
                                effects = DragDropEffects.Copy;
                            }
                            clipboardData.ClipboardMode = effects;
                        }

                        // executePdfHandle tests Copy before Move, the opposite of
                        // DropCabinetFolderItem, so a kept Copy|Move runs the copy delegate.
                        executePdfHandle(i_logicViewModel, i_commandParameter, clipboardData, linkViewModel, toTreeViewModel, effects, linkFlg);
                        return effects;
                    }
                }
                // A link drop with no Browser payload either goes through the paste routine with
                // the link folder as target or is copied or moved into that folder directly.
                if (linkFlg)
                {
                    if (DtCommandId.EditFile_Paste.Equals((i_commandParameter).Id) || DtCommandId.EditFile_Paste_Available.Equals((i_commandParameter).Id))
                    {
                        return executeFilePasteForDragAndDropContext(i_logicViewModel, i_commandParameter, linkViewModel, false);
                    }
                    else
                    {
                        // No keys, or any Shift bit, gives Move; otherwise a Control bit gives
                        // Copy; anything else returns None without copying. For example,
                        // Control|Shift (12) gives Move because Shift is tested first, and a lone
                        // LeftMouseButton (1) gives None.
                        if ((i_commandParameter.Args.KeyStates == DragDropKeyStates.None) || ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey))
                        {
                            effects = DragDropEffects.Move;
                        }
                        else if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey)
                        {
                            effects = DragDropEffects.Copy;
                        }
                        else
                        {
                            return DragDropEffects.None;
                        }
                        if (clipboardData != null)
                        {
                            clipboardData.ClipboardMode = effects;
                        }

                        // The in-list flag is false and the drop pane is passed on. The helper
                        // checks the paste target again and may show a message and do nothing.
                        copyMoveDataForSpecifiedFolder(i_commandParameter.Args.DataObject, i_logicViewModel, i_commandParameter, linkViewModel, false, i_commandParameter.Args.DropPane);
                    }
                }
                else if (i_commandParameter.Args.KeyStates == DragDropKeyStates.None)
                {
                    // A non-link file target with no keys held starts the PDF conversion onto the
                    // dropped-on file. With keys held, nothing is executed, yet the computed
                    // effect is still returned.
                    executePdfConvertDragDrop(i_commandParameter.Args.DataObject, i_commandParameter, toTreeViewModel, i_targetViewItemInfo, i_logicViewModel);
                }
            }

            return effects;
        }

        /// <summary>
        /// 検索条件データへのドロップ処理
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のアイテム</param>
        /// <returns>ドロップ結果</returns>
        internal static DragDropEffects DropSearchConditionData(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtDragDropArgs>>(i_commandParameter, "i_commandParameter");
            }
            if (i_targetViewItemInfo == null)
            {
                i_targetViewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_targetViewItemInfo, "i_targetViewItemInfo");
            }
            // Move comes back only when the dragged search condition differs by Id from the
            // target, so dropping a condition onto itself does nothing.
            var effects = updateSearchConditionDataEffects(i_commandParameter, i_targetViewItemInfo);
            if (effects != DragDropEffects.None)
            {
                if (new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats()).Contains("NavigationListViewDataFormat"))
                {
                    CDtSearchConditionData sourceSearchCondition = i_commandParameter.Args.DataObject.GetData("NavigationListViewDataFormat") as CDtSearchConditionData;
                    ObservableCollection<IDtViewItemInfo> scList = i_logicViewModel.Agent.Browser.Status.NavigationListItems;
                    // The reorder needs at least two entries. Move shifts entries in place: for
                    // [A, B, C], dropping A on C gives index 0 and targetIndex 2, so the list
                    // becomes [B, C, A]. The whole new order is then saved.
                    if (sourceSearchCondition != null && scList != null && scList.Count > 1)
                    {
                        int index = scList.IndexOf(sourceSearchCondition);
                        int targetIndex = scList.IndexOf(i_targetViewItemInfo);
                        scList.Move(index, targetIndex);
                        //検索条件の並びの変更を保存
                        CDtSearchHelper.SearchContainer.SaveSearchConditions(scList);
                    }
                }
            }
            return effects;
        }

        /// <summary>
        /// ドロップコマンド対象ツリーアイテムの取得
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_dragDropArgs">ドラッグアンドドロップパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ対象アイテム情報</param>
        /// <returns>ツリーアイテム</returns>
        internal static CDtTreeItemViewModel GetDropTargetTreeViewModel(CDtLogicViewModel i_logicViewModel, CDtDragDropArgs i_dragDropArgs, IDtViewItemInfo i_targetViewItemInfo)
        {
            // Any null input gives null, and every evaluator that calls this method treats null as
            // None.
            if (i_logicViewModel == null || i_dragDropArgs == null || i_targetViewItemInfo == null)
            {
                return null;
            }
            CDtTreeItemViewModel dropTarget = null;
            // In the Navigation pane the drop target is the event source itself. It becomes null
            // when the source is not a tree item.
            if (DtPaneType.Navigation.Equals(i_dragDropArgs.DropPane))
            {
                dropTarget = i_dragDropArgs.Source as CDtTreeItemViewModel;
            }
            else if (DtPaneType.FileList.Equals(i_dragDropArgs.DropPane))
            {
                // In the FileList pane the selected navigation node is the reference folder. With
                // no selection the result stays null.
                CDtTreeItemViewModel dropSource = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (dropSource != null)
                {
                    // Both addresses pass through ConcatSeparator before the case-insensitive
                    // comparison, so the two strings are compared in the same form.
                    string sourceAddress = CDtBrowserPathUtility.ConcatSeparator(dropSource.ViewItem.Address);
                    string targetAddress = CDtBrowserPathUtility.ConcatSeparator(i_targetViewItemInfo.Address);
                    //ドロップ先とドロップ元を比較する
                    if (sourceAddress.Equals(targetAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        //ドロップ先とドロップ元が同じ場合はドロップ元のツリーアイテムをドロップ対象とする）
                        dropTarget = dropSource;
                    }
                    else
                    {
                        //詳細ビューが表示している選択フォルダと、ドロップされたアイテムのパスを比較する
                        dropTarget = dropSource.GetChild(i_targetViewItemInfo.Address);
                    }
                }
            }
            // Panes other than Navigation and FileList leave the result null.
            return dropTarget;
        }

        /// <summary>
        /// ドラッグ動作終了後の処理
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        internal static void DragEndProcess(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtDragDropArgs>>(i_commandParameter, "i_commandParameter");
            }
            // FeedBackEffects is reset before anything else, so it is already cleared even if a
            // stored exception escapes below.
            i_logicViewModel.LogicStatus.FeedBackEffects = DragDropEffects.None;
            // The file named by ReplyNumberXmlPath is deleted only when three things hold: the
            // SummaryTarget bit is set in MouseCursorProcessType, the path is non-empty, and the
            // drag ended with no effect.
            if (((int)(i_logicViewModel.LogicStatus.MouseCursorProcessType) & (int)DtMouseCursorProcessTypes.SummaryTarget) == (int)DtMouseCursorProcessTypes.SummaryTarget)
            {
                if (!string.IsNullOrEmpty(i_logicViewModel.LogicStatus.ReplyNumberXmlPath))
                {
                    if (i_commandParameter.Args.DropEffects.Equals(DragDropEffects.None))
                    {
                        deleteFile(i_logicViewModel.LogicStatus.ReplyNumberXmlPath);
                    }
                }
            }
            // The stored exception is rethrown inside this try so that only
            // NotImplementedException and COMException are logged and swallowed. Any other type
            // propagates to the caller after the finally block has run.
            try
            {
                if (i_commandParameter.Args.Exception != null)
                {
                    throw i_commandParameter.Args.Exception;
                }
            }
            catch (NotImplementedException nie)
            {
                //// 例外メッセージを表示しない旨の修正
                CDtDefines.Logger.LogErrorException(nie);
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                //// 例外メッセージを表示しない旨の修正
                CDtDefines.Logger.LogErrorException(ce);
            }
            finally
            {
                // Because checkAfterDrop runs in finally, the post-drop cleanup of LogicStatus
                // happens whether or not a stored exception escapes.
                checkAfterDrop(i_logicViewModel, i_commandParameter.Args.DropEffects, i_commandParameter.BrowserType);
            }
        }

        /// <summary>
        /// The file is deleted only if it exists. The four exception types caught below are logged
        /// and swallowed, so a failed delete does not interrupt DragEndProcess; other exception
        /// types propagate.
        /// </summary>
        private static void deleteFile(string i_fileName)
        {
            try
            {
                if (System.IO.File.Exists(i_fileName))
                {
                    System.IO.File.Delete(i_fileName);
                }
            }
            catch (ArgumentException ae)
            {
                CDtDefines.Logger.LogErrorException(ae);
            }
            catch (System.IO.IOException ie)
            {
                CDtDefines.Logger.LogErrorException(ie);
            }
            catch (NotSupportedException nse)
            {
                CDtDefines.Logger.LogErrorException(nse);
            }
            catch (UnauthorizedAccessException um)
            {
                CDtDefines.Logger.LogErrorException(um);
            }
        }

        /// <summary>
        /// キャビネット内のフォルダアイテムへのドロップエフェクト判定
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <returns>フォルダアイテムへのドロップ結果</returns>
        private static DragDropEffects updateCabinetFolderItemEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            // The method name is built once through reflection and used for both the start and end
            // log entries. The finally block logs the end on every return path.
            var originalMethod = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(originalMethod);
                DragDropEffects effects = DragDropEffects.None;
                if (i_commandParameter == null || i_targetViewItemInfo == null)
                {
                    effects = DragDropEffects.None;
                    return effects;
                }
                // A null tree target, for example from a pane other than Navigation or FileList,
                // refuses the drop before any data is read.
                var dropTargetTreeViewModel = GetDropTargetTreeViewModel(i_logicViewModel, i_commandParameter.Args, i_targetViewItemInfo);
                if (dropTargetTreeViewModel == null)
                {
                    return DragDropEffects.None;
                }
                //// フォルダアイテムのドロップ先にフォルダアイテム単体で対応可能にした
                effects = getCabinetFolderItemEffects(i_logicViewModel, i_commandParameter, dropTargetTreeViewModel, i_targetViewItemInfo);
                // Property and memo editing force None. Each link of the Agent.Browser.Status
                // chain is checked first, so a missing link simply skips this test. The test runs
                // after getCabinetFolderItemEffects, so that evaluator's logging still happens.
                if (i_logicViewModel != null && (i_logicViewModel).Agent != null && (i_logicViewModel).Agent.Browser != null && (i_logicViewModel).Agent.Browser.Status != null)
                {
                    if ((i_logicViewModel).Agent.Browser.Status.IsEditProperty || (i_logicViewModel).Agent.Browser.Status.IsEditMemo)
                    {
                        effects = DragDropEffects.None;
                        return effects;
                    }
                }
                IList<string> formatList = new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats());
                // A None result from getCabinetFolderItemEffects ends the evaluation, so the
                // Browser-payload and category checks only ever narrow a non-None effect.
                if (effects.Equals(DragDropEffects.None))
                {
                    return effects;
                }
                bool targetIsCategory = false;
                if (i_targetViewItemInfo is CDtCategory || i_targetViewItemInfo is CDtCategorySearchItemWrapper)
                {
                    targetIsCategory = true;
                }
                // When the payload is a CDtClipboardData it is refined by the Browser-source
                // rules; otherwise the effect from getCabinetFolderItemEffects stands.
                if (formatList.Contains("BrowserDataFormat"))
                {
                    var clipboardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                    if (clipboardData != null)
                    {
                        effects = updateCabinetFolderItemEffectsFromBrowser(i_logicViewModel, i_commandParameter, i_targetViewItemInfo, effects, dropTargetTreeViewModel, targetIsCategory, clipboardData);
                    }
                }
                else if (formatList.Contains(DataFormats.FileDrop))
                {
                    if (targetIsCategory)
                    {
                        // For a category, File.Exists is false for directories and for missing
                        // paths, so one folder or stale path among the dropped files refuses the
                        // whole drop. A payload that is not a string array skips the check.
                        var dropFileList = i_commandParameter.Args.DataObject.GetData(DataFormats.FileDrop) as string[];
                        if (dropFileList != null)
                        {
                            foreach (var dropFileName in dropFileList)
                            {
                                if (!System.IO.File.Exists(dropFileName))
                                {
                                    effects = DragDropEffects.None;
                                    return effects;
                                }
                            }
                        }
                    }
                }
                return effects;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(originalMethod);
            }
        }

        /// <summary>
        /// フォルダアイテムのドロップエフェクト判定(ブラウザからの場合)
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <param name="i_updateDragDropEffects">エフェクトの状態</param>
        /// <param name="i_dropTargetTreeItemViewModel">ドロップ先のツリー</param>
        /// <param name="i_isTargetThereforeLibrary">ライブラリカテゴリフラグ</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <returns>フォルダアイテムへのドロップ結果</returns>
        private static DragDropEffects updateCabinetFolderItemEffectsFromBrowser(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo, DragDropEffects i_updateDragDropEffects, CDtTreeItemViewModel i_dropTargetTreeItemViewModel, bool i_isTargetThereforeLibrary, CDtClipboardData i_clipboardData)
        {
            ////ライブラリ判定を追加    
            DragDropEffects effects = i_updateDragDropEffects;

            // For a Browser-sourced drag, the drop is refused when the target is a search result
            // or when the parent folder of the current file list does not pass
            // CanUploadTargetRootFolder.
            if (i_clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
            {
                if (i_targetViewItemInfo.IsSearchResult)
                {
                    effects = DragDropEffects.None;
                    return effects;
                }
                if (i_logicViewModel.Agent.Browser.Status.FileListData != null &&
                    i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode != null && !CDtCabinetCheckCommon.CanUploadTargetRootFolder(i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode))
                {
                    effects = DragDropEffects.None;
                    return effects;
                }
            }

            // This flag carries the caller's targetIsCategory value. Any folder among the copied
            // items refuses the drop, and so does a non-Browser drag from the same cabinet as the
            // target.
            if (i_isTargetThereforeLibrary)
            {
                foreach (var copyItemData in i_clipboardData.CopyItemDataList)
                {
                    if (copyItemData.FileType.Equals(DtFileType.Folder))
                    {
                        effects = DragDropEffects.None;
                        return effects;
                    }
                }

                if (!i_clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                {
                    if (CDtCopyMoveCheckCommon.EqualCabinetId(i_dropTargetTreeItemViewModel, i_clipboardData))
                    {
                        effects = DragDropEffects.None;
                        return effects;
                    }
                }
            }

            // When EqualDragDropItem matches, only a Ctrl drag that allows Copy and lands in the
            // FileList pane keeps an effect, and that effect is Copy. For example, Ctrl (8) with
            // DragEffects Copy|Move (3) onto a subfolder shown in the list gives Copy, the same
            // drag without Ctrl gives None, and a drop onto the list's own parent folder gives
            // None.
            if (CDtCopyMoveCheckCommon.EqualDragDropItem(i_dropTargetTreeItemViewModel.RootNode.ViewItem.Address, i_dropTargetTreeItemViewModel.ViewItem, i_clipboardData))
            {
                if (((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey &&
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy) &&
                    i_commandParameter.Args.DropPane.Equals(DtPaneType.FileList))
                {
                    ////選択フォルダとドロップしたフォルダが一緒でもコピーは可能とする
                    if (i_logicViewModel.Agent.Browser.Status.FileListData != null &&
                        i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode != null &&
                        (i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode).Equals(i_dropTargetTreeItemViewModel))
                    {
                        effects = DragDropEffects.None;
                    }
                    else
                    {
                        effects = DragDropEffects.Copy;
                        ////moveはできない
                    }
                }
                else
                {
                    effects = DragDropEffects.None;
                }
            }

            // When EqualDragDropItem does not match, the incoming effect is returned unchanged
            // apart from the earlier refusals.
            return effects;
        }

        /// <summary>
        /// キャビネット以外の場合のフォルダアイテムのドロップエフェクト判定
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetTreeItemViewModel">ドロップ先のツリーアイテム</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <returns>フォルダアイテムへのドロップ結果</returns>
        private static DragDropEffects getCabinetFolderItemEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, CDtTreeItemViewModel i_dropTargetTreeItemViewModel, IDtViewItemInfo i_targetViewItemInfo)
        {
            // Same reflection-built name and start/end logging pattern as
            // updateCabinetFolderItemEffects.
            var originalMethod = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(originalMethod);
                if (i_dropTargetTreeItemViewModel == null || i_commandParameter == null || i_targetViewItemInfo == null)
                {
                    return DragDropEffects.None;
                }
                DragDropEffects effects = DragDropEffects.None;
                // Only a command with exactly one target item is evaluated. With zero or several
                // targets the effect stays None, whatever the data.
                IList<string> formatList = new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats());
                //// キャビネット以外での単一フォルダアイテムへのドロップエフェクト判定
                if (i_commandParameter != null && i_commandParameter.TargetItems != null && i_commandParameter.TargetItems.Count == 1)
                {
                    if (formatList.Contains("BrowserDataFormat"))
                    {
                        var clipboardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                        if (clipboardData != null)
                        {
                            // An empty copy list refuses the drop before the root-path checks.
                            if (clipboardData.CopyItemDataList.Count == 0)
                            {
                                effects = DragDropEffects.None;
                                return effects;
                            }

                            // The order of tests decides the rule set. A working-folder root uses
                            // its own key rules, a checkout-folder root is always refused, and
                            // only after those come the parent-folder, Browser-source, sub-item
                            // and cabinet tests.
                            if (CDtBrowserCheckUtility.IsWorkingFolderName(clipboardData.RootNodePath))
                            {
                                effects = getDragWorkingFolderItemEffects(i_commandParameter, clipboardData);
                                return effects;
                            }

                            if (CDtBrowserCheckUtility.IsCheckoutFolderName(clipboardData.RootNodePath))
                            {
                                effects = DragDropEffects.None;
                                return effects;
                            }
                            try
                            {
                                // A drop the parent-folder check matches is refused. Any exception
                                // of the four types caught below also refuses the drop instead of
                                // propagating.
                                if (CDtFileFolderCommandUtility.CheckParentFolderItem(i_dropTargetTreeItemViewModel, clipboardData))
                                {
                                    effects = DragDropEffects.None;
                                    return effects;
                                }

                                // A Browser-sourced drag at this point uses the upload rules,
                                // which also depend on the selected navigation node passing
                                // CanUploadTargetRootFolder.
                                if (clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                                {
                                    ////キャビネット本体へのアップロード
                                    effects = updateCabinetPreviewPaneEffects(i_logicViewModel, i_commandParameter, effects);
                                    return effects;
                                }

                                // updateSubItemEffects starts from the current None, so with no
                                // matching key pattern and no Move allowed the drop stays refused.
                                if (CDtCopyMoveCheckCommon.CheckSubItem(i_dropTargetTreeItemViewModel, clipboardData))
                                {
                                    ////コピーや移動先に自分の下位要素に属するフォルダを指定しているか
                                    effects = updateSubItemEffects(i_commandParameter, effects);
                                    return effects;
                                }
                            }
                            catch (UriFormatException)
                            {
                                effects = DragDropEffects.None;
                                return effects;
                            }
                            catch (OverflowException)
                            {
                                effects = DragDropEffects.None;
                                return effects;
                            }
                            catch (InvalidCastException)
                            {
                                effects = DragDropEffects.None;
                                return effects;
                            }
                            catch (FormatException)
                            {
                                effects = DragDropEffects.None;
                                return effects;
                            }

                            // Reached only when none of the earlier tests returned: the decision
                            // depends on whether source and target share a cabinet id.
                            effects = getDragDropCabinetEffects(i_commandParameter, i_dropTargetTreeItemViewModel, clipboardData);
                        }
                    }
                    else if (formatList.Contains(DataFormats.FileDrop) ||
                            (formatList.Contains("FileGroupDescriptor") || formatList.Contains("FileGroupDescriptorW")) && formatList.Contains("FileContents"))
                    {
                        // && binds tighter than ||, so FileDrop alone gives Copy, while
                        // FileGroupDescriptor or FileGroupDescriptorW need FileContents as well.
                        // External data is only ever copied.
                        effects = DragDropEffects.Copy;
                    }
                }
                return effects;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(originalMethod);
            }
        }

        /// <summary>
        /// キャビネット本体へのアップロードエフェクト判定
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_effects">エフェクトの状態</param>
        /// <returns>キャビネットプレビューペインへのドロップ結果</returns>
        private static DragDropEffects updateCabinetPreviewPaneEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, DragDropEffects i_effects)
        {
            // Shift with Move allowed gives Move; otherwise Copy allowed gives Copy, because the
            // plain Copy test already covers the Ctrl clause. For example, Shift with DragEffects
            // Copy alone gives Copy, and no keys with Move alone leaves the incoming effect.
            var effects = i_effects;
            if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                ////1.Shiftを押しながらドロップ→move
                effects = DragDropEffects.Move;
            }
            else if (((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey
                    && (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy) ||
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                ////2.何も押さずにX000番台→X000番台へのドロップ→copy
                ////3.ctrlを押しながらドロップ→copy
                effects = DragDropEffects.Copy;
            }

            // Upload permission is checked against the selected navigation node, not the drop
            // target, and a failure overrides any effect chosen above.
            if (i_logicViewModel != null)
            {
                if (i_logicViewModel.Agent != null)
                {
                    if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem))
                    {
                        effects = DragDropEffects.None;
                    }
                }
            }

            return effects;
        }

        /// <summary>
        /// 自分の下位要素に属するフォルダアイテムへのドロップエフェクト判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_effects">エフェクトの状態</param>
        /// <returns>下位要素へのドロップ結果</returns>
        private static DragDropEffects updateSubItemEffects(CDtCommandParameter<CDtDragDropArgs> i_commandParameter, DragDropEffects i_effects)
        {
            // Ctrl with Copy allowed gives Copy; otherwise Move allowed gives Move, because the
            // plain Move test covers the Shift clause. For example, no keys with Copy|Move gives
            // Move, Ctrl with Copy|Move gives Copy, and no keys with Copy only keeps the incoming
            // effect.
            var effects = i_effects;

            //// ctrlまたはDragEffects.Copyの場合copyとする
            if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey &&
                (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                effects = DragDropEffects.Copy;
            }
            else if (((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move) ||
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                effects = DragDropEffects.Move;
            }
            
            return effects;
        }

        /// <summary>
        /// DragDropコピーエフェクト判定(キャビネット)
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetTreeItemViewModel">ドロップ先のツリーアイテム</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <returns>フォルダアイテムへのドロップ結果</returns>
        private static DragDropEffects getDragDropCabinetEffects(CDtCommandParameter<CDtDragDropArgs> i_commandParameter, CDtTreeItemViewModel i_dropTargetTreeItemViewModel, CDtClipboardData i_clipboardData)
        {
            // Within one cabinet the order is Ctrl+Copy, then Shift+Move, then plain Move. Across
            // cabinets it is Shift+Move, then plain Copy. For example, no keys with DragEffects
            // Copy|Move gives Move in the same cabinet and Copy in a different one, while a
            // same-cabinet drag that allows only Copy and has no Ctrl gives None.
            DragDropEffects effects = DragDropEffects.None;
            ////1.下記の条件においてコピー→copy
            if (CDtCopyMoveCheckCommon.EqualCabinetId(i_dropTargetTreeItemViewModel, i_clipboardData))
            {
                ////キャビネットドラッグ時かつ違うフォルダへドロップ時Copyとする。
                if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey &&
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    ////2.ctrlを押しながらドロップ→copy                                    
                    effects = DragDropEffects.Copy;
                }
                else if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                        (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    ////1.シフトを押しながらドロップ→move
                    effects = DragDropEffects.Move;
                }
                else if ((i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    ////4.何も押さずにX000番台→X000番台へのドロップ→move
                    effects = DragDropEffects.Move;
                }
            }
            else
            {
                ////3.shiftを押しながらドロップ→move
                if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    effects = DragDropEffects.Move;
                }
                ////5.何も押さずにX000番台→Y000番台・個人用フォルダのドロップ→copy
                else if ((i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    effects = DragDropEffects.Copy;
                }
                else
                {
                    effects = DragDropEffects.None;
                }
            }

            return effects;
        }

        /// <summary>
        /// DragDropコピーエフェクト判定(作業フォルダ)
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <returns>フォルダアイテムへのドロップ結果</returns>
        private static DragDropEffects getDragWorkingFolderItemEffects(CDtCommandParameter<CDtDragDropArgs> i_commandParameter, CDtClipboardData i_clipboardData)
        {
            // A Browser-sourced drag gives Move for Shift with Move allowed; otherwise it gives
            // Copy when Copy is allowed, since that test covers the Ctrl clause.
            DragDropEffects effects = DragDropEffects.None;
            try
            {
                if (i_clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                {
                    ////作業フォルダ上でのアップロード
                    if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                        (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        effects = DragDropEffects.Move;
                    }
                    else if (((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey &&
                            (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy) ||
                            (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                        effects = DragDropEffects.Copy;
                    }
                }
                else
                {
                    // For other sources, Shift with Move allowed gives Move. Otherwise Copy needs
                    // Copy to be allowed and either no Shift or Move allowed. For example, Shift
                    // with DragEffects Copy only fails both tests and stays None.
                    if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey &&
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        ////1.Shiftを押しながらドロップ→move
                        effects = DragDropEffects.Move;
                    }
                    else if (((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) != DragDropKeyStates.ShiftKey) ||
                            (i_commandParameter.Args.DragEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        //// 何も押さない、Shiftを押しながらCopyだけの場合はCopyを可能とする
                        ////3.何も押さずにX000番台→Y000番台・個人用フォルダ→copy
                        if ((i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                        {
                            effects = DragDropEffects.Copy;
                        }
                    }
                }
            }
            catch (OverflowException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (FormatException)
            {
            }

            return effects;
        }

        /// <summary>
        /// ファイルアイテムへのドロップエフェクト判定(データ形式別)
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <returns>ファイルアイテムへのドロップ結果</returns>
        private static DragDropEffects updateFileItemEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            // This overload, with the logic view model first, evaluates file targets by data
            // format. The overload with the command parameter first holds the Browser-payload
            // shortcut rules.
            var originalMethod = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(originalMethod);
                DragDropEffects effects = DragDropEffects.None;
                if (i_commandParameter == null || i_targetViewItemInfo == null)
                {
                    effects = DragDropEffects.None;
                    return effects;
                }
                IList<string> formatList = new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats());
                // A payload that is not a CDtClipboardData leaves the effect None, even though the
                // format was offered.
                if (formatList.Contains("BrowserDataFormat"))
                {
                    var clipboardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                    if (clipboardData != null)
                    {
                        effects = updateFileItemEffectsFromBrowser(i_logicViewModel, i_commandParameter, i_targetViewItemInfo, clipboardData, effects);
                    }
                }
                else if (formatList.Contains(DataFormats.FileDrop))
                {
                    // The category rule here looks at the root of the selected navigation node,
                    // not at the target. Under a category, each dropped path must be an existing
                    // file, otherwise the drop is refused; in all other cases a file drop is a
                    // Copy.
                    if (i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem is CDtCategory)
                    {
                        var dropFileList = i_commandParameter.Args.DataObject.GetData(DataFormats.FileDrop) as string[];
                        if (dropFileList != null)
                        {
                            foreach (var dropFileName in dropFileList)
                            {
                                if (!System.IO.File.Exists(dropFileName))
                                {
                                    effects = DragDropEffects.None;
                                    return effects;
                                }
                            }
                        }
                    }
                    effects = DragDropEffects.Copy;
                }
                else if ((formatList.Contains("FileGroupDescriptor") || formatList.Contains("FileGroupDescriptorW")) && formatList.Contains("FileContents"))
                {
                    // Virtual files need a FileGroupDescriptor format plus FileContents and are
                    // only ever copied.
                    effects = DragDropEffects.Copy;
                }
                else
                {
                    effects = DragDropEffects.None;
                }
                return effects;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(originalMethod);
            }
        }

        /// <summary>
        /// ファイルアイテムのドロップエフェクト判定(ブラウザからの場合)
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <param name="i_updateDragDropEffects">エフェクトの状態</param>
        /// <returns>ファイルアイテムへのドロップ結果</returns>
        private static DragDropEffects updateFileItemEffectsFromBrowser(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo, CDtClipboardData i_clipboardData, DragDropEffects i_updateDragDropEffects)
        {
            DragDropEffects effects = i_updateDragDropEffects;
            try
            {
                var selectedTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // For a Browser-sourced drag: exactly LeftMouseButton (1) or RightMouseButton (2),
                // or any Ctrl bit, gives Copy; any Shift bit gives Move; anything else gives None.
                // For example, Left|Shift (5) gives Move and Left|Ctrl (9) gives Copy. The upload
                // check on the selected node can still force None.
                if (i_clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                {
                    ////外部からのアップロード
                    if (i_commandParameter.Args.KeyStates == DragDropKeyStates.LeftMouseButton ||
                        i_commandParameter.Args.KeyStates == DragDropKeyStates.RightMouseButton ||
                        (i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey)
                    {
                        effects = DragDropEffects.Copy;
                    }
                    else if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey)
                    {
                        effects = DragDropEffects.Move;
                    }
                    else
                    {
                        effects = DragDropEffects.None;
                    }
                    if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(selectedTreeItem))
                    {
                        effects = DragDropEffects.None;
                    }
                    return effects;
                }

                // rootAddress stays empty when nothing is selected in the navigation tree. It is
                // passed on to updateDropTargetEffects either way.
                string rootAddress = string.Empty;
                if (selectedTreeItem != null)
                {
                    rootAddress = selectedTreeItem.RootNode.ViewItem.Address;
                }
                // Under a category root, any copied folder, or a match from EqualDragDropItem,
                // refuses the drop before the target rules run.
                if (selectedTreeItem != null && selectedTreeItem.RootNode.ViewItem is CDtCategory)
                {
                    ////カテゴリへはフォルダをドロップできない
                    foreach (var copyItemData in i_clipboardData.CopyItemDataList)
                    {
                        if (copyItemData.FileType.Equals(DtFileType.Folder))
                        {
                            effects = DragDropEffects.None;
                            return effects;
                        }
                    }
                    if (CDtCopyMoveCheckCommon.EqualDragDropItem(rootAddress, i_targetViewItemInfo, i_clipboardData))
                    {
                        effects = DragDropEffects.None;
                        return effects;
                    }
                }
                // The effect passed in here is still the caller's initial value, so the target
                // rules decide everything on this path.
                effects = updateDropTargetEffects(i_logicViewModel, i_commandParameter, i_targetViewItemInfo, i_clipboardData, rootAddress, effects);
            }
            catch (OverflowException)
            {
                effects = DragDropEffects.None;
            }
            catch (InvalidCastException)
            {
                effects = DragDropEffects.None;
            }
            catch (FormatException)
            {
                effects = DragDropEffects.None;
            }

            return effects;
        }

        /// <summary>
        /// ドロップ先ファイルアイテムのドロップエフェクト判定
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <param name="i_rootAddress">ルートアドレス</param>
        /// <param name="i_updateDragDropEffects">エフェクトの状態</param>
        /// <returns>ファイルアイテムへのドロップ結果</returns>
        private static DragDropEffects updateDropTargetEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo, CDtClipboardData i_clipboardData, string i_rootAddress, DragDropEffects i_updateDragDropEffects)
        {
            DragDropEffects effects = i_updateDragDropEffects;
            // When EqualDragDropItem matches, only Ctrl with Copy allowed keeps a Copy, and
            // anything else is refused.
            if (CDtCopyMoveCheckCommon.EqualDragDropItem(i_rootAddress, i_targetViewItemInfo, i_clipboardData))
            {
                if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey &&
                    (i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    effects = DragDropEffects.Copy;
                }
                else
                {
                    effects = DragDropEffects.None;
                }
            }
            else
            {
                bool isIwlfDrop = false;
                // For an Iwlf target while the Navigation pane is current, only SearchWindow drags
                // are accepted. isIwlfDrop is set when Copy is allowed and Ctrl, Shift or no key
                // is held.
                if (CDtBrowserCheckUtility.IsIwlf(i_targetViewItemInfo.FileLeafName))
                {
                    if (DtPaneType.Navigation.Equals(i_logicViewModel.Agent.Browser.Status.CurrentPane))
                    {
                        if (!i_clipboardData.DragSourceType.Equals(DtDragSourceType.SearchWindow))
                        {
                            effects = DragDropEffects.None;
                            return effects;
                        }
                    }
                    if ((i_commandParameter.Args.DragEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                        if ((i_commandParameter.Args.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey ||
                            (i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey ||
                            i_commandParameter.Args.KeyStates == DragDropKeyStates.None)
                        {
                            isIwlfDrop = true;
                        }
                    }
                }
                // Plain left or right drags and accepted Iwlf drops go to the other file
                // evaluator, which can return Copy|Move and sets the cursor flag. Other key
                // combinations keep the incoming effect and only clear the flag.
                if (i_commandParameter.Args.KeyStates == DragDropKeyStates.LeftMouseButton ||
                    i_commandParameter.Args.KeyStates == DragDropKeyStates.RightMouseButton ||
                    isIwlfDrop)
                {
                    effects = updateFileItemEffects(i_commandParameter, i_targetViewItemInfo, i_logicViewModel);
                }
                else
                {
                    i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
                }
            }

            return effects;
        }

        /// <summary>
        /// ファイルアイテムへのドロップエフェクト判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <returns>ファイルアイテムへのドロップ結果</returns>
        private static DragDropEffects updateFileItemEffects(CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo, CDtLogicViewModel i_logicViewModel)
        {
            // This overload is also reached from updateDropTargetEffects and DropFileItem. Only a
            // "BrowserDataFormat" payload with at least one item can produce an effect; FileDrop
            // or other formats leave None.
            var originalMethod = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(originalMethod);
                DragDropEffects effects = DragDropEffects.None;
                if (i_commandParameter == null || i_targetViewItemInfo == null)
                {
                    effects = DragDropEffects.None;
                    return effects;
                }
                // fileItemWrapper is null when the target is not a file item. The cursor helper
                // then clears the flag.
                CDtFileItemWrapper fileItemWrapper = i_targetViewItemInfo as CDtFileItemWrapper;
                IList<string> formatList = new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats());

                if (formatList.Contains("BrowserDataFormat"))
                {
                    var clipboardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                    if (clipboardData != null && clipboardData.CopyItemDataList.Count > 0)
                    {
                        ////既存のファイルへのドロップエフェクト判定
                        if (clipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                        {
                            ////複合ビュー内でアップロードできるのはキャビネットフォルダ上、作業フォルダ上、リストビュー上のみ
                            if (i_logicViewModel.Agent.Browser.Status.FileListData != null && i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode != null)
                            {
                                // A Browser-sourced drag into an uploadable file-list parent gets
                                // both Copy and Move bits (3), and the drop methods then narrow
                                // that to one operation using the keys. A non-uploadable parent
                                // leaves None.
                                if (CDtCabinetCheckCommon.CanUploadTargetRootFolder(i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode))
                                {
                                    effects = DragDropEffects.Copy | DragDropEffects.Move;
                                }
                            }
                        }
                        else
                        {
                            // The root address compared here comes from the file-list parent's
                            // root node, not from the selected navigation node used by the other
                            // file evaluator.
                            if (CDtCopyMoveCheckCommon.EqualDragDropItem(i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.RootNode.ViewItem.Address, i_targetViewItemInfo, clipboardData))
                            {
                                effects = DragDropEffects.None;
                            }
                            else
                            {
                                effects = updateShortcutEffects(i_logicViewModel, fileItemWrapper, clipboardData);
                            }
                        }
                    }
                }

                // Every result passes through the cursor helper, which may turn Copy into Move for
                // Iwlf targets and always sets or clears IsChangePdfUniteCursor.
                effects = updateFileItemEffectsAndPdfCursor(i_logicViewModel, i_commandParameter, fileItemWrapper, formatList, effects);

                return effects;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(originalMethod);
            }
        }

        /// <summary>
        /// ショートカットファイルへのドロップエフェクト判定
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_fileItemWrapper">ファイルアイテム</param>
        /// <param name="i_clipboardData">ドロップされたデータ</param>
        /// <returns>ファイルアイテムへのドロップ結果</returns>
        private static DragDropEffects updateShortcutEffects(CDtLogicViewModel i_logicViewModel, CDtFileItemWrapper i_fileItemWrapper, CDtClipboardData i_clipboardData)
        {
            //// ショートカットにアップロードするにはショートカットの上で"CTRL"を押しながらドロップする必要がある。
            //// DragEffects.Copyでは動かないのでDragDropEffects.Copyで判定する
            var effects = DragDropEffects.Copy;
            // The effect starts at Copy. An Iwl target is refused. An Iwlf target keeps Copy
            // without further checks. Any other file is refused when the file-list parent does not
            // pass the upload check.
            if (CDtBrowserCheckUtility.IsIwl(i_fileItemWrapper.FileLeafName))
            {
                ////ユーザーサーバ以外のフォルダアイテムへのドロップのエフェクト
                effects = DragDropEffects.None;
            }
            else if (!CDtBrowserCheckUtility.IsIwlf(i_fileItemWrapper.FileLeafName))
            {
                if (i_logicViewModel.Agent.Browser.Status.FileListData != null && i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode != null &&
                    !CDtCabinetCheckCommon.CanUploadTargetRootFolder(i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode))
                {
                    ////ユーザーサーバ以外のフォルダアイテムへのドロップのエフェクト
                    effects = DragDropEffects.None;
                }
                else
                {
                    foreach (var copyItemData in i_clipboardData.CopyItemDataList)
                    {
                        // Only the part after the last "/" is checked. For "a/b/c.pdf",
                        // LastIndexOf gives 3, startIndex 4, and data is "c.pdf". A path without
                        // "/" gives startIndex 0 and keeps the whole string.
                        int startIndex = copyItemData.FilePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1;
                        string data = copyItemData.FilePath.Remove(0, startIndex);
                        //// ファイル、DMS受領資料ショートカット以外はエフェクトkeyなし
                        if (!copyItemData.FileType.Equals(DtFileType.File) || CDtBrowserCheckUtility.IsIwl(data) || CDtBrowserCheckUtility.IsIwlf(data))
                        {
                            effects = DragDropEffects.None;
                            break;
                        }
                    }
                }
            }

            return effects;
        }

        /// <summary>
        /// ファイルアイテムへのドロップエフェクト判定とマウスカーソル制御
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_fileItemWrapper">ドロップ先のファイルアイテム</param>
        /// <param name="i_formatList">フォーマットリスト</param>
        /// <param name="i_updateDragDropEffects">エフェクトの状態</param>
        /// <returns>ファイルアイテムへのドロップ結果</returns>
        private static DragDropEffects updateFileItemEffectsAndPdfCursor(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, CDtFileItemWrapper i_fileItemWrapper, IList<string> i_formatList, DragDropEffects i_updateDragDropEffects)
        {
            var effects = i_updateDragDropEffects;

            // Only the Copy bit is tested, so Copy|Move (3) also takes this branch.
            if ((effects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                // For an Iwlf target, a non-Browser payload dragged with exactly the left or right
                // button, any Shift, or no keys has its effect replaced by Move. The unite cursor
                // is always off for these targets.
                if (i_fileItemWrapper != null && CDtBrowserCheckUtility.IsIwlf(i_fileItemWrapper.FileLeafName))
                {
                    ////左ドラッグ、右ドラッグ
                    if (i_commandParameter.Args.KeyStates.Equals(DragDropKeyStates.LeftMouseButton) ||
                        i_commandParameter.Args.KeyStates.Equals(DragDropKeyStates.RightMouseButton) ||
                        ////shiftキーを押しながらドラッグ＆ドロップ
                        (i_commandParameter.Args.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey ||
                        ////押し無しのドラッグだった場合
                        i_commandParameter.Args.KeyStates == DragDropKeyStates.None)
                    {
                        if (i_formatList.Contains("BrowserDataFormat"))
                        {
                            var clipBoardData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                            if (clipBoardData != null)
                            {
                                if (!clipBoardData.DragSourceType.Equals(DtDragSourceType.Browser))
                                {
                                    //// 外部ドラッグからのドロップの場合は、ドロップした時のCursor変更をさせない。
                                    effects = DragDropEffects.Move;
                                }
                            }
                        }
                    }

                    i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
                }
                else
                {
                    if (i_fileItemWrapper != null)
                    {
                        // The unite cursor is turned on only for exact left or right mouse-button
                        // drags onto a non-Iwlf file item. Any modifier key turns it off.
                        if (i_commandParameter.Args.KeyStates.Equals(DragDropKeyStates.LeftMouseButton) ||
                            i_commandParameter.Args.KeyStates.Equals(DragDropKeyStates.RightMouseButton))
                        {
                            if (!i_logicViewModel.LogicStatus.IsChangePdfUniteCursor)
                            {
                                ////左のドラッグ、右のドラッグ
                                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = true;
                            }
                        }
                        else
                        {
                            i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
                        }
                    }
                    else
                    {
                        i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
                    }
                }
            }
            else
            {
                // copyで無い時は、cursor形状変更を行わない。
                i_logicViewModel.LogicStatus.IsChangePdfUniteCursor = false;
            }

            return effects;
        }

        /// <summary>
        /// 検索条件データへのドロップエフェクト判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ対象のアイテム</param>
        /// <returns>検索条件データへのドロップ判定結果</returns>
        internal static DragDropEffects updateSearchConditionDataEffects(CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            // This method is internal rather than private because UpdateEffects and
            // DropSearchConditionData both call it. It never returns anything but Move or None.
            DragDropEffects effects = DragDropEffects.None;
            if (i_commandParameter == null || i_targetViewItemInfo == null)
            {
                effects = DragDropEffects.None;
                return effects;
            }
            CDtSearchConditionData searchCondition = i_targetViewItemInfo as CDtSearchConditionData;
            IList<string> formatList = new ReadOnlyCollection<string>(i_commandParameter.Args.DataObject.GetFormats());
            // The target must be a search condition and the data must offer
            // "NavigationListViewDataFormat". Any other combination stays None.
            if (searchCondition != null && formatList.Contains("NavigationListViewDataFormat"))
            {
                CDtSearchConditionData sourceSearchCondition = i_commandParameter.Args.DataObject.GetData("NavigationListViewDataFormat") as CDtSearchConditionData;
                //ドロップ先とドロップ元を比較する
                if (sourceSearchCondition != null && !searchCondition.Id.Equals(sourceSearchCondition.Id))
                {
                    effects = DragDropEffects.Move;
                }
            }
            return effects;
        }

        /// <summary>
        /// リサイクルビンへのドロップエフェクト判定
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_targetViewItemInfo">ドロップ先のビューアイテム</param>
        /// <returns>リサイクルビンへのドロップ結果</returns>
        private static DragDropEffects updateRecycleBinEffects(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, IDtViewItemInfo i_targetViewItemInfo)
        {
            // Null inputs, or a target with no resolvable tree item, give None.
            DragDropEffects effects = DragDropEffects.None;
            if (i_commandParameter == null || i_targetViewItemInfo == null)
            {
                effects = DragDropEffects.None;
                return effects;
            }
            var dropTargetTreeViewModel = GetDropTargetTreeViewModel(i_logicViewModel, i_commandParameter.Args, i_targetViewItemInfo);
            if (dropTargetTreeViewModel != null)
            {
                // Recycle-bin drops can only move. CanMoveRecycleBin decides, given the tree
                // target, the data and the allowed DragEffects.
                effects = CDtFileFolderCommandUtility.CanMoveRecycleBin(dropTargetTreeViewModel, i_commandParameter.Args.DataObject, i_commandParameter.Args.DragEffects) ? DragDropEffects.Move : DragDropEffects.None;
            }

            return effects;
        }

        /// <summary>
        /// PDFの展開・結合コマンドの実行
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <param name="i_linkViewModel">リンクview</param>
        /// <param name="i_dropTargetTreeViewModel">ドロップターゲット</param>
        /// <param name="i_effects">エフェクト</param>
        /// <param name="i_isIwlf">受領資料か</param>
        private static void executePdfHandle(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, CDtClipboardData i_clipboardData, CDtTreeItemViewModel i_linkViewModel, CDtTreeItemViewModel i_dropTargetTreeViewModel, DragDropEffects i_effects, bool i_isIwlf)
        {
            // Copy is tested before Move, so Copy|Move runs the copy delegate. i_isIwlf chooses
            // the linked folder over the drop target. A null delegate means nothing runs.
            if ((i_effects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                if (i_logicViewModel.ExecutePdfCopyDelegate != null)
                {
                    if (i_isIwlf)
                    {
                        i_logicViewModel.Agent.Invoke(i_logicViewModel.ExecutePdfCopyDelegate, i_logicViewModel, i_commandParameter, i_linkViewModel, i_clipboardData);
                    }
                    else
                    {
                        i_logicViewModel.Agent.Invoke(i_logicViewModel.ExecutePdfCopyDelegate, i_logicViewModel, i_commandParameter, i_dropTargetTreeViewModel, i_clipboardData);
                    }
                }
            }
            else if ((i_effects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                if (i_logicViewModel.ExecutePdfExtractDelegate != null)
                {
                    if (i_isIwlf)
                    {
                        i_logicViewModel.Agent.Invoke(i_logicViewModel.ExecutePdfExtractDelegate, i_logicViewModel, i_commandParameter, i_linkViewModel, i_clipboardData);
                    }
                    else
                    {
                        i_logicViewModel.Agent.Invoke(i_logicViewModel.ExecutePdfExtractDelegate, i_logicViewModel, i_commandParameter, i_dropTargetTreeViewModel, i_clipboardData);
                    }
                }
            }
        }

        /// <summary>
        /// DragDropが操作成功しているか確認しメッセージ表示等をおこなう
        /// </summary>
        /// <param name="i_logicViewModel">ロジックviewModel</param>
        /// <param name="i_droppedEffect">dragの戻り値</param>
        /// <param name="i_browserType">BrowserType</param>
        private static void checkAfterDrop(CDtLogicViewModel i_logicViewModel, DragDropEffects i_droppedEffect, DtBrowserType i_browserType)
        {
            // The un-emphasis work runs only while IsUnEmphasisFiles is set. The flag is cleared
            // first so the work happens at most once per drag, and only a drop whose result
            // carries the Copy bit triggers it.
            if (i_logicViewModel.LogicStatus.IsUnEmphasisFiles)
            {
                i_logicViewModel.LogicStatus.IsUnEmphasisFiles = false;
                if ((i_droppedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    if (i_logicViewModel != null)
                    {
                        if (DtBrowserType.MainBrowser.Equals(i_browserType))
                        {
                            // In the main browser, an open executing icon with the
                            // OfficeLocalConvert bit, or the Federal bit alone, counts as a file
                            // open (true). Every other copy drop counts as a plain drop (false).
                            var iconInfo = i_logicViewModel.OutputBarManager.ExecutingIconInfo;
                            if (iconInfo != null && iconInfo.IsOpen && ((int)(i_logicViewModel.LogicStatus.MouseCursorProcessType) & (int)DtMouseCursorProcessTypes.OfficeLocalConvert) == (int)DtMouseCursorProcessTypes.OfficeLocalConvert)
                            {
                                //// エクセル起動によるソフト解除
                                autoSetUnEmphasisFiles(i_logicViewModel, i_browserType, true);
                            }
                            else if (((int)(i_logicViewModel.LogicStatus.MouseCursorProcessType) & (int)DtMouseCursorProcessTypes.Federal) == (int)DtMouseCursorProcessTypes.Federal)
                            {
                                ////文書ブラウザからのドラッグ&ドロップは実行によるソフト解除
                                autoSetUnEmphasisFiles(i_logicViewModel, i_browserType, true);
                            }
                            else
                            {
                                ////文書ブラウザからのドラッグ&ドロップはドロップによるソフト解除
                                autoSetUnEmphasisFiles(i_logicViewModel, i_browserType, false);
                            }
                        }
                        else
                        {
                            // For other browser types, the fax-library agent must exist. The
                            // executing icon is read only when this logic view model's own agent
                            // is the main browser, and unlike the main-browser branch there is no
                            // plain-drop fallback call.
                            CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.FaxLibraryBrowser);
                            if ((i_droppedEffect & DragDropEffects.Copy) == DragDropEffects.Copy && agent != null)
                            {
                                CDtOutputIconInfo iconInfo = null;
                                if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                                {
                                    ////ExecutingIconInfo,LastExecutedIconInfoはOCXのIconInfoだけがセットされる。
                                    iconInfo = i_logicViewModel.OutputBarManager.ExecutingIconInfo;
                                }
                                if (iconInfo != null && iconInfo.IsOpen && ((int)(i_logicViewModel.LogicStatus.MouseCursorProcessType) & (int)DtMouseCursorProcessTypes.OfficeLocalConvert) == (int)DtMouseCursorProcessTypes.OfficeLocalConvert)
                                {
                                    //// エクセル起動によるソフト解除
                                    autoSetUnEmphasisFiles(i_logicViewModel, DtBrowserType.FaxLibraryBrowser, true);
                                }
                                else if (((int)(i_logicViewModel.LogicStatus.MouseCursorProcessType) & (int)DtMouseCursorProcessTypes.Federal) == (int)DtMouseCursorProcessTypes.Federal)
                                {
                                    ////ファクスブラウザからのドラッグ&ドロップはOCXを開くによるソフト解除
                                    autoSetUnEmphasisFiles(i_logicViewModel, DtBrowserType.FaxLibraryBrowser, true);
                                }
                            }
                        }
                    }
                }
            }
            //DragDropの結果メッセージの表示処理
            if (i_logicViewModel.LogicStatus.OuterDropResult != null)
            {
                if (i_logicViewModel.LogicStatus.OuterDropResult.Result == DtResultType.Warning)
                {
                    ////警告メッセージの表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, i_logicViewModel.LogicStatus.OuterDropResult.ErrorMessageData);
                }
                i_logicViewModel.LogicStatus.OuterDropResult = null;
            }

            // The drop item lists and the summary flag are reset on every call, whatever the drop
            // outcome.
            i_logicViewModel.LogicStatus.SetFileListViewDropItems(null);
            i_logicViewModel.LogicStatus.SetFileDropList(null);
            i_logicViewModel.LogicStatus.UseSummary = false;
        }

        /// <summary>
        /// 自動色解除
        /// </summary>
        /// <param name="i_logicViewModel">ロジックviewModel</param>
        /// <param name="i_browserType">チェックボックスブラウザタイプ</param>
        /// <param name="i_isFileOpen">ファイルを開いた場合に解除は必要ない</param>
        private static void autoSetUnEmphasisFiles(CDtLogicViewModel i_logicViewModel, DtBrowserType i_browserType, bool i_isFileOpen)
        {
            // A fax-library browser type with a registered agent uses that agent's focused
            // file-list items and its executed search-place tree item. Otherwise the logic view
            // model's own agent is used, and a selected tree item is required.
            var selectedTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            bool isBrowser = false;
            CDtUIAgent agent = null;

            if (DtBrowserType.FaxLibraryBrowser.Equals(i_browserType) && i_logicViewModel.Agents.ContainsKey(i_browserType))
            {
                agent = i_logicViewModel.GetTargetAgent(DtBrowserType.FaxLibraryBrowser);
                isBrowser = true;
            }
            else
            {
                agent = i_logicViewModel.Agent;
            }
            if (selectedTreeItem != null || isBrowser)
            {
                IList<IDtViewItemInfo> emphasisFilesItemInfos = null;
                if (isBrowser)
                {
                    emphasisFilesItemInfos = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
                    selectedTreeItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(agent);
                }
                else
                {
                    emphasisFilesItemInfos = CDtCabinetGetListCommon.GetNavigationFileListViewFocusedItems(agent);
                }

                if (emphasisFilesItemInfos != null)
                {
                    // The focused items are copied into a new List<object>, sized to their count,
                    // because SetEmphasisFiles and DeleteUpdateDocument take that list.
                    IList<object> changeFiles = new List<object>(emphasisFilesItemInfos.Count);
                    foreach (var item in emphasisFilesItemInfos)
                    {
                        changeFiles.Add(item);
                    }

                    // SetEmphasisFiles runs only when the system setting enables auto un-emphasis
                    // and the fax-library path is not in use. A failed result with message data
                    // shows the message on the UI thread and stops there.
                    if (CDtUserSettings.SystemSettingXmlDocument.IsAutoSetUnEmphasis && !isBrowser)
                    {
                        CDtResultData result = CDtMonitorTargetUpdate.SetEmphasisFiles(selectedTreeItem, changeFiles, false, agent, i_isFileOpen);
                        if (result != null)
                        {
                            if (!DtResultType.Success.Equals(result.Result))
                            {
                                if (result.ErrorMessageData != null)
                                {
                                    ShowMessageBoxDelegate showMsg = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                                    i_logicViewModel.Agent.Invoke(showMsg, i_logicViewModel.Agent.OwnerWindow, result.ErrorMessageData);
                                    return;
                                }
                            }
                        }

                        // A result whose DetailData equals Deleted also removes the update
                        // documents for the changed files.
                        if (result != null && result.DetailData != null && result.DetailData.Equals(DtNewArrivalUpdateDataTypes.Deleted))
                        {
                            CDtMonitorTargetUpdate.DeleteUpdateDocument(i_logicViewModel, agent.Browser.Type, changeFiles);
                        }
                    }
                    else if (i_isFileOpen)
                    {
                        // Without auto un-emphasis, or on the fax-library path, the update
                        // documents are removed only when the drop counted as a file open.
                        CDtMonitorTargetUpdate.DeleteUpdateDocument(i_logicViewModel, agent.Browser.Type, changeFiles);
                    }
                }
            }
        }

        /// <summary>
        /// DragDropでのコピペ実行
        /// </summary>
        /// <param name="i_logicViewModel">ロジックviewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetTreeItem">ドロップターゲット</param>
        /// <param name="i_isSelectTargetItems">対象ペインであるか</param>
        /// <returns>ドラッグ実施の結果</returns>
        private static DragDropEffects executeFilePasteForDragAndDropContext(CDtLogicViewModel i_logicViewModel, CDtCommandParameter<CDtDragDropArgs> i_commandParameter, CDtTreeItemViewModel i_dropTargetTreeItem, bool i_isSelectTargetItems)
        {
            // This method needs Args, a DataObject and a CDtClipboardData payload; without any of
            // them it returns None. The first target item decides whether the Iwlf helper or
            // CopyMoveData does the work.
            var originalMethod = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(originalMethod);
                var effects = DragDropEffects.None;
                if (i_commandParameter == null || i_commandParameter.Args == null || i_commandParameter.Args.DataObject == null)
                {
                    return effects;
                }
                var clipData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                if (clipData == null)
                {
                    return effects;
                }
                bool isIwlf = false;

                var item = i_commandParameter.TargetItems[0];

                if (item == null)
                {
                    return effects;
                }

                // The Iwlf test applies only to file items and picks
                // copyMoveDataForSpecifiedFolder in the delegate below.
                if (item is CDtFileItemWrapper && CDtBrowserCheckUtility.IsIwlf(item.FileLeafName))
                {
                    isIwlf = true;
                }
                //// メインウインドウの操作区分毎にドラッグエフェクトを区別して各メソッドに処理を報告すること。
                if (DtCommandId.EditFile_Paste.Equals((i_commandParameter).Id))
                {
                    ////移動
                    effects = DragDropEffects.Move;
                }
                else if (DtCommandId.EditFile_Paste_Available.Equals((i_commandParameter).Id))
                {
                    ////コピー
                    effects = DragDropEffects.Copy;
                }
                else
                {
                    return effects;
                }

                // Moving into a sub item of the copied data is refused with a message and None.
                // Copying into a sub item is not checked here.
                if (DragDropEffects.Move.Equals(effects) && CDtCopyMoveCheckCommon.CheckSubItem(i_dropTargetTreeItem, clipData))
                {
                    ////コピーや移動先に自分の下位要素に属するフォルダを指定している場合は、処理をしない
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0251", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("061") });
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, messageData);
                    return DragDropEffects.None;
                }
                // ClipboardMode is set before the delegate runs so that the copy or move reads the
                // paste mode instead of the drag result.
                clipData.ClipboardMode = effects;
                // This delegate passes DragPane as the pane, while the direct callers of
                // CopyMoveData elsewhere in this class pass DropPane.
                Action med = delegate
                {
                    if (isIwlf)
                    {
                        copyMoveDataForSpecifiedFolder(i_commandParameter.Args.DataObject, i_logicViewModel, i_commandParameter, i_dropTargetTreeItem, i_isSelectTargetItems, i_commandParameter.Args.DragPane);
                    }
                    else
                    {
                        CDtFileFolderCommandUtility.CopyMoveData(i_commandParameter.Args.DataObject, i_logicViewModel, i_commandParameter, i_dropTargetTreeItem, i_isSelectTargetItems, i_commandParameter.Args.DragPane);
                    }
                };

                //// ドロップした先のuiThreadで処理したい。
                i_logicViewModel.Agent.Invoke(med);

                // The returned effect reflects the paste mode, not whether the copy or move inside
                // the delegate succeeded.
                return effects;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(originalMethod);
            }
        }

        /// <summary>
        /// PDFの種別変換実行
        /// </summary>
        /// <param name="i_dataObject">ドラッグデータ</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">ドロップターゲット</param>
        /// <param name="i_dropTargetItem">ドロップターゲットビューアイテム</param>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        private static void executePdfConvertDragDrop(IDataObject i_dataObject, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTargetDirectoryItem, IDtViewItemInfo i_dropTargetItem, CDtLogicViewModel i_logicViewModel)
        {
            // Same reflection-built name and start/end logging pattern as the evaluators.
            var originalMethod = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(originalMethod);

                if (i_dataObject == null)
                {
                    i_dataObject = CDtBrowserUtility.ValidateArgument<IDataObject>(i_dataObject, "i_dataObject");
                }

                if (new ReadOnlyCollection<string>(i_dataObject.GetFormats()).Contains("BrowserDataFormat"))
                {
                    var clipData = i_dataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                    CDtUIAgent agent = null;
                    // In the main browser, a drag from the search window takes its selection from
                    // the fax-library agent. Every other case uses this view model's own agent.
                    if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) && clipData.DragSourceType == DtDragSourceType.SearchWindow)
                    {
                        agent = i_logicViewModel.GetTargetAgent(DtBrowserType.FaxLibraryBrowser);
                    }
                    else
                    {
                        agent = i_logicViewModel.Agent;
                    }
                    // A payload whose ClipboardMode is None starts no conversion.
                    if (clipData.ClipboardMode != DragDropEffects.None)
                    {
                        IList<IDtViewItemInfo> itemList = new Collection<IDtViewItemInfo>();
                        // For each copied path, in payload order, the first selected file item
                        // whose location matches (ignoring case) is added. Paths with no match are
                        // skipped. For example, with copied paths p1 and p2 and only p2 selected,
                        // the list becomes [item for p2, drop target].
                        foreach (var itemData in clipData.CopyItemDataList)
                        {
                            foreach (var viewItem in agent.Browser.Status.SelectedFileListItems)
                            {
                                CDtFileItemWrapper fileItem = viewItem as CDtFileItemWrapper;
                                if (fileItem != null && fileItem.EqualsLocation(itemData.FilePath, StringComparison.OrdinalIgnoreCase))
                                {
                                    itemList.Add(viewItem);
                                    break;
                                }
                            }
                        }
                        //// アイテムを末尾に追加する
                        itemList.Add(i_dropTargetItem);

                        if (i_logicViewModel.ExecutePdfConvertDelegate != null)
                        {
                            // A new command parameter with the convert id and the original IsSync
                            // value is built. BeginInvoke queues the delegate, so this method
                            // returns before the conversion runs.
                            CDtCommandParameter convertParam = CDtLogicViewModelUtility.CreateCommandParameter(i_commandParameter, DtCommandId.FileList_ConvertPdfMultipleFileSortToSingleFile, i_commandParameter.IsSync);
                            i_logicViewModel.Agent.BeginInvoke(i_logicViewModel.ExecutePdfConvertDelegate, i_logicViewModel, convertParam, i_dropTargetDirectoryItem, itemList);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(originalMethod);
            }
        }

        /// <summary>
        /// ペースト貼り付け先を指定して対象データをコピー/移動を行う
        /// </summary>
        /// <param name="i_dataObject">対象のデータ</param>
        /// <param name="i_logicViewModel">ロジック層viewmodel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">ドロップ対象のツリーアイテム</param>
        /// <param name="i_isSelectTargetItems">選択対象かどうか</param>
        /// <param name="i_dropEventSourcePaneType">ドロップ元ペインタイプ</param>
        private static void copyMoveDataForSpecifiedFolder(IDataObject i_dataObject, CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTargetDirectoryItem, bool i_isSelectTargetItems, DtPaneType i_dropEventSourcePaneType)
        {
            // Any exception raised here is logged and swallowed, so callers cannot tell a failed
            // copy or move from a successful one.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (i_dataObject == null)
                {
                    i_dataObject = CDtBrowserUtility.ValidateArgument<IDataObject>(i_dataObject, "i_dataObject");
                }

                if (i_dropTargetDirectoryItem == null)
                {
                    i_dropTargetDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_dropTargetDirectoryItem, "i_dropTargetDirectoryItem");
                }

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // The paste-target check applies only to "BrowserDataFormat" data. Other data goes
                // straight to CopyMoveData.
                if (i_dataObject.GetDataPresent("BrowserDataFormat"))
                {
                    Nullable<bool> copyFlag = CDtFileFolderCommandUtility.CheckPasteTarget(i_dataObject, i_dropTargetDirectoryItem);
                    // A null result from CheckPasteTarget ends the operation silently. False shows
                    // one of two messages and ends it. True continues to the copy or move.
                    if (copyFlag == null)
                    {
                        return;
                    }

                    if (copyFlag == false)
                    {
                        bool checkSubItem = false;
                        CDtMessageData messageData = null;
                        if (i_dropTargetDirectoryItem != null && i_dataObject != null)
                        {
                            var clipData = i_dataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                            if (clipData != null)
                            {
                                checkSubItem = CDtCopyMoveCheckCommon.CheckSubItem(i_dropTargetDirectoryItem, clipData);
                            }
                        }
                        // The message chosen depends on whether the target is a sub item of the
                        // copied data.
                        if (checkSubItem)
                        {
                            messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0251", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("071") });
                        }
                        else
                        {
                            messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0055", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("081") });
                        }
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, messageData);
                        return;
                    }
                }

                CDtFileFolderCommandUtility.CopyMoveData(i_dataObject, i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_isSelectTargetItems, i_dropEventSourcePaneType);
            }
            catch (Exception uex)
            {
                CDtDefines.Logger.LogErrorException(uex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドロップ対象が受領資料であった場合のドロップ先をリンク先を参照して取得する
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層viewModel</param>
        /// <param name="i_targetViewItemInfo">ドロップ対象アイテム</param>
        /// <param name="i_dropTargetTreeViewModel">ドロップ対象viewModel</param>
        /// <returns>結果</returns>
        private static CDtTreeItemViewModel getlinkViewModel(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_targetViewItemInfo, CDtTreeItemViewModel i_dropTargetTreeViewModel)
        {
            // Only file items are resolved. Any other target returns null, and DropFileItem then
            // returns None.
            CDtTreeItemViewModel linkViewModel = null;

            CDtFileItemWrapper fileItem = i_targetViewItemInfo as CDtFileItemWrapper;

            if (fileItem != null)
            {
                // The cabinet passed in is the logical root's view item cast with as, so it is
                // null when that root is not a cabinet.
                bool? copyFlg = CDtFileFolderCommandUtility.GetLinkFolderInfo(fileItem, i_dropTargetTreeViewModel.LogicalRootNode.ViewItem as CDtCabinet, i_logicViewModel, out linkViewModel);
                // A message is shown only when no link folder was found and the flag came back
                // false. A null or true flag returns null without a message.
                if (linkViewModel == null)
                {
                    if (copyFlg == false)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0041", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("091") }));
                    }
                }
            }
            return linkViewModel;
        }
    }
}
