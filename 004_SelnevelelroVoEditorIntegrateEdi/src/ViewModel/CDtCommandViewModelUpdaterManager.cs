/*
 * Applies the result of a document-model page command (do, undo or redo) to the document view
 * model's current page and page selection. Do, Undo and Redo each build a new updater through
 * create, chosen by the result's CommandKind, and call the matching method. Kinds without an
 * updater are ignored. Each updater reads the page change list in the result and passes a new
 * current index and selected indexes to static helpers in the base class, which apply them and may
 * scroll the current page into view. In every updater, Do passes false for that scroll request,
 * while Undo and Redo pass true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using System.Collections;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// CDtCommandのUndo/Redo/DoでDocumetModel側のModelを更新した
    /// 結果を受け取り、対応するDocumentViewModelの更新を行う
    /// </summary>
    internal class CDtCommandViewModelUpdaterManager
    {
        /// <summary>
        /// UndoRedoEditResultからViewModelのUpdaterを生成する
        /// </summary>
        /// <param name="i_commonStatusViewModel"></param>
        /// <param name="i_result"></param>
        /// <returns></returns>
        private static CDtCommandViewModelUpdater create(CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUndoRedoEditResult i_result)
        {
            // Stays null for any kind not listed below, and the public methods then do nothing.
            CDtCommandViewModelUpdater updater = null;

            // あるCDtCommantKindのViewModel側の更新処理を実装し返却する。
            switch (i_result.CommandKind)
            {
                case DtCommandKind.BlankPageInsert:
                    updater = new CDtBlankPageInsertViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                case DtCommandKind.PageDelete:
                    updater = new CDtPageDeleteViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                case DtCommandKind.PageMove:
                    updater = new CDtPageMoveViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                case DtCommandKind.PageRotate:
                    updater = new CDtPageRotateViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                // Moving pages in from another editor, pasting and move-copy all add pages, so
                // they share the copy updater.
                case DtCommandKind.OtherEditorMovePage:
                    updater = new CDtCopyPageViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                case DtCommandKind.PastePages:
                    updater = new CDtCopyPageViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                case DtCommandKind.PageMoveCopy:
                    updater = new CDtCopyPageViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                case DtCommandKind.ImageCorrect:
                    updater = new CDtPageEditViewUpdater(i_commonStatusViewModel, i_result);
                    break;
                default:
                    break;
            }

            return updater;
        }

        /// <summary>
        /// DtCommand結果に対応するViewModelの更新を行う
        /// </summary>
        /// <param name="i_commonStatusViewModel"></param>
        /// <param name="i_result"></param>
        public static void Do(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
        {
            // A fresh updater is built per call. Updaters carry only the status view model and the
            // result, and keep no state between calls.
            CDtCommandViewModelUpdater updater = create(i_commonStatusViewModel, i_result);
            if (updater != null)
            {
                updater.Do();
            }
        }

        /// <summary>
        /// DtCommand結果に対応するViewModelの更新を行う
        /// </summary>
        /// <param name="i_commonStatusViewModel"></param>
        /// <param name="i_result"></param>
        public static void Undo(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
        {
            CDtCommandViewModelUpdater updater = create(i_commonStatusViewModel, i_result);
            if (updater != null)
            {
                updater.Undo();
            }
        }

        /// <summary>
        /// DtCommand結果に対応するViewModelの更新を行う
        /// </summary>
        /// <param name="i_commonStatusViewModel"></param>
        /// <param name="i_result"></param>
        public static void Redo(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
        {
            CDtCommandViewModelUpdater updater = create(i_commonStatusViewModel, i_result);
            if (updater != null)
            {
                updater.Redo();
            }
        }

        /// <summary>
        /// Undo/Redo/Do時の対応するViewModel側を更新するInterface
        /// </summary>
        private abstract class CDtCommandViewModelUpdater
        {
            protected CDtUndoRedoEditResult _result;
            protected CDtCommonStatusViewModel _commonStatusViewModel;

            /// <summary>
            /// The parameterless constructor is private, so subclasses must chain to the
            /// constructor that takes the status view model and result.
            /// </summary>
            private CDtCommandViewModelUpdater()
            {
            }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtCommandViewModelUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
            {
                _commonStatusViewModel = i_commonStatusViewModel;
                _result = i_result;
            }

            /// <summary>
            /// AddOrDelete ChangePageOrder
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_pageSettingsList"></param>
            /// <param name="i_bringIntoCurrentPage"></param>
            protected static void DeletePageAction(CDtCommonStatusViewModel i_commonStatusViewModel, IList<CDtPageChangeSettings> i_pageSettingsList, bool i_bringIntoCurrentPage)
            {
                // 選択削除リスト作成
                List<int> selectedDeletePageIndexList = new List<int>();
                // The selection is copied into a local list, so surviving indexes can be removed
                // and remapped here before the view model is updated.
                List<int> selectedPageIndexList = new List<int>(i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs);
                bool isCurrentPageDelete = false;

                // Every entry must be a Delete; any other kind throws InvalidOperationException.
                // OldPageIndex is each page's index before deletion.
                foreach (CDtPageChangeSettings changeSettings in i_pageSettingsList)
                {
                    if (changeSettings.Kind == CDtPageChangeSettings.DtKind.Delete)
                    {
                        int oldPageIndex = changeSettings.OldPageIndex;
                        selectedDeletePageIndexList.Add(oldPageIndex);

                        // 削除ページが現在のページの場合はコールアウトに反映する
                        if (oldPageIndex == i_commonStatusViewModel.DocumentViewModel.CurrentPageIndex)
                        {
                            isCurrentPageDelete = true;
                        }

                        // 選択リストに削除するページがあれば削除する
                        if (selectedPageIndexList.Contains(oldPageIndex))
                        {
                            selectedPageIndexList.Remove(oldPageIndex);
                        }
                    }
                    else
                    {
                        throw new System.InvalidOperationException();
                    }
                }

                // CurrentPageIndex
                int newCurrentPageIndex = -1;
                {
                    // currentPageより前のDelete情報列選別
                    List<int> deleteBeforeCurrentPageIndexList = selectedDeletePageIndexList.FindAll(pageIndex => pageIndex < i_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                    // The current index drops by the number of deleted pages in front of it. For
                    // example, with current 5 and deleted {1, 3, 7}, two deletions are before it,
                    // giving 3. The result is then clamped to the last page, and a page count of 0
                    // yields -1.
                    newCurrentPageIndex = i_commonStatusViewModel.DocumentViewModel.CurrentPageIndex - deleteBeforeCurrentPageIndexList.Count;

                    // newCurrentPageIndexの調整
                    if (newCurrentPageIndex >= i_commonStatusViewModel.DocumentViewModel.PageCount)
                    {
                        newCurrentPageIndex = i_commonStatusViewModel.DocumentViewModel.PageCount - 1;
                    }
                }

                // SelectedPageIndexList
                List<int> newSelectedPageIndexList = new List<int>();
                foreach (int selectedPageIndex in selectedPageIndexList)
                {
                    // Each surviving selected index shifts the same way. With selected {2, 6} and
                    // deleted {1, 3}, 2 becomes 1 and 6 becomes 4.
                    List<int> deleteBeforeSelectedPageIndexList = selectedDeletePageIndexList.FindAll(pageIndex => pageIndex < selectedPageIndex);

                    newSelectedPageIndexList.Add(selectedPageIndex - deleteBeforeSelectedPageIndexList.Count);
                }
                // 選択ページが0になっていた場合
                if (newSelectedPageIndexList.Count == 0)
                {
                    // CurrentPageが0以上だった場合はCurrentPageを選択に設定する。
                    if (newCurrentPageIndex > -1)
                    {
                        // If no selected page survives, the new current page becomes the
                        // selection. When the current index is -1, the selection is left empty.
                        newSelectedPageIndexList.Add(newCurrentPageIndex);
                    }
                }
                else if (isCurrentPageDelete == true)
                {
                    // 現在表示中のページが削除された場合は、先頭の選択ページにCallOut表示する
                    newCurrentPageIndex = newSelectedPageIndexList[0];
                }

                SetCurrentAndSelectPages(i_commonStatusViewModel, newCurrentPageIndex, newSelectedPageIndexList, i_bringIntoCurrentPage);
            }

            /// <summary>
            /// Document/Pages編集時の選択ページ数の変化を含む編集の共通処理
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_newCurrentPageIndex"></param>
            /// <param name="i_pageSettingsList"></param>
            /// <param name="i_bringIntoCurrentPage"></param>
            protected static void SetCurrentAndSelectPages(CDtCommonStatusViewModel i_commonStatusViewModel, int i_newCurrentPageIndex,
                IList<int> i_pageSettingsList, bool i_bringIntoCurrentPage)
            {
                // 現在表示中のページを編集した場合はビューを切り替える
                bool isBringIntoCurrentPage = false;
                // The comparison uses the current index before the view model is updated.
                // Scrolling is therefore requested only when the caller asks for it and the
                // current index is unchanged, that is, when the displayed page itself was edited.
                if (i_bringIntoCurrentPage && i_newCurrentPageIndex == i_commonStatusViewModel.DocumentViewModel.CurrentPageIndex)
                {
                    isBringIntoCurrentPage = true;
                }

                i_commonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(i_newCurrentPageIndex, i_pageSettingsList);
                if (isBringIntoCurrentPage == true)
                {
                    // Scrolling happens after the new current page and selection are applied, so
                    // it targets the updated state.
                    i_commonStatusViewModel.OnBringIntoViewCurrentPage();
                }
            }

            /// <summary>
            /// Document/Pages編集時の選択ページ数の変化を含む編集の共通処理
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_newCurrentPageIndex"></param>
            /// <param name="i_bringIntoCurrentPage"></param>
            protected static void SetCurrentPageWithSelectPage(CDtCommonStatusViewModel i_commonStatusViewModel, int i_newCurrentPageIndex, bool i_bringIntoCurrentPage)
            {
                // 現在表示中のページを編集した場合はビューを切り替える
                bool isBringIntoCurrentPage = false;
                // Same rule as in SetCurrentAndSelectPages: scroll only when requested and the
                // target equals the current index before the update.
                if (i_bringIntoCurrentPage && i_newCurrentPageIndex == i_commonStatusViewModel.DocumentViewModel.CurrentPageIndex)
                {
                    isBringIntoCurrentPage = true;
                }

                i_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(i_newCurrentPageIndex);
                if (isBringIntoCurrentPage == true)
                {
                    i_commonStatusViewModel.OnBringIntoViewCurrentPage();
                }
            }

            /// <summary>
            /// Do時の対応するViewModel側を更新する
            /// </summary>
            public virtual void Do()
            {
            }

            /// <summary>
            /// Undo時の対応するViewModel側を更新する
            /// </summary>
            public virtual void Undo()
            {
            }

            /// <summary>
            /// Redo時の対応するViewModel側を更新する
            /// </summary>
            public virtual void Redo()
            {
            }
        }

        /// <summary>
        /// CDtBlankPageInsertCommandのViewModel側Updater
        /// </summary>
        private class CDtBlankPageInsertViewUpdater : CDtCommandViewModelUpdater
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtBlankPageInsertViewUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
                : base(i_commonStatusViewModel, i_result)
            {
            }

            public override void Do()
            {
                // On the first execution, the view is not asked to scroll the current page into
                // view.
                doAction(false);
            }

            public override void Undo()
            {
                // Undoing an insertion removes the inserted pages through the shared delete logic
                // and asks for the scroll.
                CDtCommandViewModelUpdater.DeletePageAction(_commonStatusViewModel, _result.ChangeEventArgs.PageSettingsList, true);
            }

            public override void Redo()
            {
                doAction(true);
            }

            private void doAction(bool i_bringIntoCurrentPage)
            {
                // CurrentPageの挿入されたPageIndex
                int newCurrentPageIndex = 0;

                // Only the first entry is used: it must be an Add (otherwise
                // InvalidOperationException), and the loop stops after it. Its index is clamped to
                // the last page, so 7 with 5 pages gives 4.
                foreach (CDtPageChangeSettings changeSettings in _result.ChangeEventArgs.PageSettingsList)
                {
                    if (changeSettings.Kind == CDtPageChangeSettings.DtKind.Add)
                    {
                        newCurrentPageIndex = changeSettings.NewPageIndex;
                        if (_commonStatusViewModel.DocumentViewModel.PageCount <= newCurrentPageIndex)
                        {
                            newCurrentPageIndex = _commonStatusViewModel.DocumentViewModel.PageCount - 1;
                        }

                        break;
                    }
                    else
                    {
                        throw new System.InvalidOperationException();
                    }
                }

                // 念のため0未満になっていないかチェック
                if (newCurrentPageIndex < 0)
                {
                    // An empty document makes the clamp give -1, and an empty change list leaves
                    // 0, so this keeps the index at 0 or above.
                    newCurrentPageIndex = 0;
                }

                CDtCommandViewModelUpdater.SetCurrentPageWithSelectPage(_commonStatusViewModel, newCurrentPageIndex, i_bringIntoCurrentPage);
            }
        }

        /// <summary>
        /// CDtPageDelete(1ページ以上の削除）のViewModel側Updater
        /// </summary>
        private class CDtPageDeleteViewUpdater : CDtCommandViewModelUpdater
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtPageDeleteViewUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
                : base(i_commonStatusViewModel, i_result)
            {
            }

            public override void Do()
            {
                CDtCommandViewModelUpdater.DeletePageAction(_commonStatusViewModel, _result.ChangeEventArgs.PageSettingsList, false);
            }

            public override void Undo()
            {
                // Undoing a deletion selects every restored page at its NewPageIndex and returns
                // the current page to the index it had before the command.
                ObservableCollection<int> selectedPageIndexList = new ObservableCollection<int>();
                foreach (CDtPageChangeSettings changeSettings in _result.ChangeEventArgs.PageSettingsList)
                {
                    selectedPageIndexList.Add(changeSettings.NewPageIndex);
                }

                CDtCommandViewModelUpdater.SetCurrentAndSelectPages(_commonStatusViewModel, _result.OldCurrentPageIndex, selectedPageIndexList, true);
            }

            public override void Redo()
            {
                // Redo repeats the deletion remapping but, unlike Do, asks for the scroll.
                CDtCommandViewModelUpdater.DeletePageAction(_commonStatusViewModel, _result.ChangeEventArgs.PageSettingsList, true);
            }
        }

        /// <summary>
        /// CDtPageMoveCommandのViewModel側Updater
        /// </summary>
        private class CDtPageMoveViewUpdater : CDtCommandViewModelUpdater
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtPageMoveViewUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
                : base(i_commonStatusViewModel, i_result)
            {
            }

            public override void Do()
            {
                commonAction(false);
            }

            public override void Undo()
            {
                commonAction(true);
            }

            public override void Redo()
            {
                commonAction(true);
            }

            private void commonAction(bool i_bringIntoCurrentPage)
            {
                // 選択ページの最小値
                int minNewPageIndex = int.MaxValue;

                // 移動後のページインデックスのコレクション
                ObservableCollection<int> movedPagIindexCollection = new ObservableCollection<int>();

                foreach (CDtPageChangeSettings changeSettings in _result.ChangeEventArgs.PageSettingsList)
                {
                    movedPagIindexCollection.Add(changeSettings.NewPageIndex);
                    // Tracks the lowest destination index. With moved pages landing at {4, 2, 5},
                    // the current page becomes 2.
                    minNewPageIndex = Math.Min(changeSettings.NewPageIndex, minNewPageIndex);
                }

                // An empty change list leaves int.MaxValue, so the current page is not changed.
                if (minNewPageIndex != int.MaxValue)
                {
                    // Two steps. This call moves the current page to the lowest destination with
                    // no selection list, and the next call passes the moved indexes as the
                    // selection with no current index.
                    CDtCommandViewModelUpdater.SetCurrentAndSelectPages(_commonStatusViewModel, minNewPageIndex, null, i_bringIntoCurrentPage);
                }

                _commonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, movedPagIindexCollection);
            }
        }

        /// <summary>
        /// CDtPageRotateCommandのViewModel側Updater
        /// </summary>
        private class CDtPageRotateViewUpdater : CDtCommandViewModelUpdater
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtPageRotateViewUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
                : base(i_commonStatusViewModel, i_result)
            {
            }

            public override void Do()
            {
                commonAction(false);
            }

            public override void Undo()
            {
                commonAction(true);
            }

            public override void Redo()
            {
                commonAction(true);
            }
            private void commonAction(bool i_bringIntoCurrentPage)
            {
                // 回転したページインデックスのコレクション
                ObservableCollection<int> rotatedPagIindexCollection = new ObservableCollection<int>();

                foreach (CDtPageChangeSettings changeSettings in _result.ChangeEventArgs.PageSettingsList)
                {
                    rotatedPagIindexCollection.Add(changeSettings.NewPageIndex);
                }

                // Rotation leaves the page order unchanged, so the current index from before the
                // command is kept and the rotated pages become the selection.
                CDtCommandViewModelUpdater.SetCurrentAndSelectPages(_commonStatusViewModel, _result.OldCurrentPageIndex, rotatedPagIindexCollection, i_bringIntoCurrentPage);
            }
        }

        /// <summary>
        /// CDtCopyPageCommandとCDtOtherEditorMovePageCommandのViewModel側Updater
        /// </summary>
        private class CDtCopyPageViewUpdater : CDtCommandViewModelUpdater
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtCopyPageViewUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
                : base(i_commonStatusViewModel, i_result)
            {
            }

            public override void Do()
            {
                doAction(false);
            }

            public override void Undo()
            {
                CDtCommandViewModelUpdater.DeletePageAction(_commonStatusViewModel, _result.ChangeEventArgs.PageSettingsList, true);
            }

            public override void Redo()
            {
                doAction(true);
            }

            private void doAction(bool i_bringIntoCurrentPage)
            {
                // 選択ページの最小値
                int minNewPageIndex = int.MaxValue;

                // 移動後のページインデックスのコレクション
                ObservableCollection<int> pagIindexCollection = new ObservableCollection<int>();

                foreach (CDtPageChangeSettings changeSettings in _result.ChangeEventArgs.PageSettingsList)
                {
                    // Copy-type commands only add pages, so any entry of another kind throws
                    // InvalidOperationException.
                    if (changeSettings.Kind == CDtPageChangeSettings.DtKind.Add)
                    {
                        pagIindexCollection.Add(changeSettings.NewPageIndex);
                        minNewPageIndex = Math.Min(changeSettings.NewPageIndex, minNewPageIndex);
                    }
                    else
                    {
                        throw new System.InvalidOperationException();
                    }
                }

                if (minNewPageIndex != int.MaxValue)
                {
                    // Same two-step update as a page move: first the current page goes to the
                    // lowest added index, then the added indexes become the selection.
                    CDtCommandViewModelUpdater.SetCurrentAndSelectPages(_commonStatusViewModel, minNewPageIndex, null, i_bringIntoCurrentPage);
                }

                _commonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, pagIindexCollection);

                //フォーカスの制御
                var isThumbnailNavigationCurrent = CDtUIUtility.IsThumbnailNavigationCurrent(_commonStatusViewModel);
                // After adding pages, keyboard focus goes to the thumbnail navigation when it is
                // the current view, and otherwise to the work pane.
                if (isThumbnailNavigationCurrent)
                {
                    CDtUIUtility.SetFocusToThumbnailNavigationView();
                }
                else
                {
                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);
                }
            }
        }

        /// <summary>
        /// CDtPageEditCommandのViewModel側Updater
        /// </summary>
        private class CDtPageEditViewUpdater : CDtCommandViewModelUpdater
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_commonStatusViewModel"></param>
            /// <param name="i_result"></param>
            public CDtPageEditViewUpdater(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUndoRedoEditResult i_result)
                : base(i_commonStatusViewModel, i_result)
            {
            }

            public override void Do()
            {
                commandAction(false);
            }

            public override void Undo()
            {
                commandAction(true);
            }

            public override void Redo()
            {
                commandAction(true);
            }
            private void commandAction(bool i_bringIntoCurrentPage)
            {
                // 編集ページのコレクション
                ObservableCollection<int> editedPagIindexCollection = new ObservableCollection<int>();

                foreach (CDtPageChangeSettings changeSettings in _result.ChangeEventArgs.PageSettingsList)
                {
                    editedPagIindexCollection.Add(changeSettings.NewPageIndex);
                }

                if (0 < editedPagIindexCollection.Count)
                {
                    // The first edited page in list order becomes the current page, and all edited
                    // pages become the selection.
                    CDtCommandViewModelUpdater.SetCurrentAndSelectPages(_commonStatusViewModel, editedPagIindexCollection[0], editedPagIindexCollection, i_bringIntoCurrentPage);
                }
                else
                {
                    // With no edited pages, only the selection is set, to the empty collection,
                    // and no current index is passed.
                    _commonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, editedPagIindexCollection);
                }
            }
        }
    }
}
