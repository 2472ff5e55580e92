using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    /// <summary>
    /// 選択を管理するクラス。
    /// </summary>
    internal class CDtSelectionManager : IDtSelectionEditor
    {
        /// <summary>
        /// Prefix for every function start and end entry that this class writes to the log.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSelectionManager";

        /// <summary>
        /// Raised with the per-area added and removed indexes after the state has changed and
        /// before the framework is updated. notifyUnchanged also raises it with empty differences,
        /// so listeners still receive the trigger.
        /// </summary>
        internal EventHandler<CDtSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Raised last in each public path and carries the page index to make current. It is raised
        /// only after SelectionChanged and the framework push, so listeners see the final state.
        /// </summary>
        internal EventHandler<CDtSelectionChangeCompletedEventArgs> SelectionChangeCompleted;

        /// <summary>
        /// Supplies the DocumentViewModel. Every public selection method reads that model's current
        /// page or pushes pages into it, so those calls need this value to be set.
        /// </summary>
        private readonly CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// The live selection state. After PrepareEdit, the selector mutates this very instance.
        /// The field is never reassigned; methods copy it into a snapshot before they change it.
        /// </summary>
        private CDtSelectedData m_current;

        /// <summary>
        /// Backing field for Selector, which creates it on first access.
        /// </summary>
        private CDtSelector _selector;

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtSelectionManager()
            : this(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtSelectionManager(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            // Starts with an empty selection: the tree type is None, all three index lists are
            // empty and both range starts are null. The try/finally writes the end log entry even
            // if the body throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".コンストラクタ", "Argument1 = {0}", i_commonStatusViewModel);

                this.m_commonStatusViewModel = i_commonStatusViewModel;

                this.m_current = new CDtSelectedData();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".コンストラクタ");
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Creates the selector lazily. A new selector has no data or cache until PrepareEdit calls
        /// Initialize, so members that touch its data fail before that call.
        /// </summary>
        private CDtSelector Selector
        {
            get
            {
                if (this._selector == null)
                {
                    this._selector = new CDtSelector();
                }

                return this._selector;
            }
        }
        #endregion

        #region 外部参照メソッド
        /// <summary>
        /// この CDtSelectionManager オブジェクトを表す文字列を返す関数。
        /// </summary>
        /// <returns>
        /// この CDtSelectionManager オブジェクトを表す文字列。
        /// </returns>
        public override string ToString()
        {
            // Prefixes the default object text with "Base:", formatted with the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 選択を変更する
        /// </summary>
        /// <param name="i_itemType">選択アイテムの種類</param>
        /// <param name="i_targetIndex">割り当てる対象</param>
        /// <param name="i_modifierKeys">修飾キー</param>
        /// <param name="i_trigger">イベントトリガー</param>
        public void ChangeSelection(DtItemType i_itemType, int i_targetIndex, ModifierKeys i_modifierKeys, DtSelectionTrigger i_trigger)
        {
            // Handles one click on one item, with modifier keys, coming from the tree or the work
            // pane. The selector applies the click rules to the shared state, and the difference
            // against the snapshot taken just before is reported. The current page is worked out
            // again only when the tree membership actually changed. Any other trigger makes the
            // selector throw ArgumentException before the state is touched or any event is raised.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ChangeSelection", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_itemType, i_targetIndex, i_modifierKeys, i_trigger);

                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// ドキュメントツリーの選択
                this.Selector.ChangeSelection(i_itemType, i_targetIndex, i_modifierKeys, i_trigger);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, oldData, this.m_current);

                    
                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);

                //// フレームワークへの反映
                applySelectionToFramework();
                    
                ////-----------------
                //// 外部通知
                ////-----------------
                int currentPageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                // Example: a Ctrl-click on a chapter while pages are selected leaves the tree
                // unchanged, so the added and removed lists are empty and the framework's current
                // page is reported as it is.
                if (isDocumentItemSelectionChanged(args))
                {
                    // 現在ページの判定なおし
                    currentPageIndex = this.analyzeCurrentPageIndex(i_itemType, i_targetIndex, i_modifierKeys, i_trigger);
                }

                // Built after SelectionChanged and the framework push, so the completed event
                // carries a page computed from the final work pane.
                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(currentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeSelection");                
            }
        }

        /// <summary>
        /// 選択を変更する
        /// </summary>
        /// <param name="i_previousSelectionSet">処理前の選択情報</param>
        /// <param name="i_cacheDataManager">再選択時のキャッシュデータ</param>
        /// <param name="i_editCommandKind">編集コマンド</param>
        /// <param name="i_changeEventArgs">再選択に必要な情報</param>
        public void ChangeSelection(CDtSelectionCompositionSet i_previousSelectionSet, 
                                    CDtBinderCacheDataManager i_cacheDataManager, 
                                    DtBinderEditCommandKind i_editCommandKind, 
                                    CDtChangeEventArgs i_changeEventArgs)
        {
            // Reselects after an edit command. The analyzer turns the selection from before the
            // edit, the cache and the change data into a new selection set. That set replaces the
            // tree selection and raises SelectionChanged with the Edit trigger. The completed
            // event then carries the smallest selected work pane page, or -1 if no page is
            // selected.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ChangeSelection", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_previousSelectionSet, i_cacheDataManager, i_editCommandKind, i_changeEventArgs);

                // A null input returns before the analyzer runs, so neither the selection nor the
                // framework changes and no event is raised. The finally block still writes the end
                // log entry.
                if (i_previousSelectionSet == null)
                {
                    return;
                }

                if (i_cacheDataManager == null)
                {
                    return;
                }

                if (i_changeEventArgs == null)
                {
                    return;
                }
                
                ////-----------------
                //// 再選択データの取得
                ////-----------------
                CDtSelectionSet newSelectionSet = CDtDocumentEditAnalyzer.GetReselectionData(i_previousSelectionSet, i_cacheDataManager, i_editCommandKind, i_changeEventArgs);

                    
                ////-----------------
                //// 選択の変更
                ////-----------------
                this.applySelectionSet(newSelectionSet, true);

                    
                ////-----------------
                //// 外部通知
                ////-----------------
                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(this.GetRoundedCurrentPageIndex(-1));

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeSelection");                
            }
        }

        /// <summary>
        /// アンドゥ・リドゥの完了結果から、選択を変更する。
        /// </summary>
        /// <param name="i_cacheDataManager">再選択時のキャッシュデータ</param>
        /// <param name="i_undoRedoCommandKind">アンドゥ・リドゥ命令種別</param>
        /// <param name="i_undoRedoChangeEventArgs">アンドゥ・リドゥの実行結果</param>
        /// <returns>選択の変更を行ったかどうか</returns>
        public bool ChangeSelectionByUndoRedoResult(CDtBinderCacheDataManager i_cacheDataManager, DtBinderEditCommandKind i_undoRedoCommandKind, CDtChangeEventArgs i_undoRedoChangeEventArgs)
        {
            // Stays false on the null-input returns, and is logged as the return value in the
            // finally block.
            bool isHandled = false;

            // Builds the selection before undo/redo from the current tree state: its type, a copy
            // of its indexes and a copy of its range start. The analyzer maps that selection
            // through the undo or redo result. The outcome is applied with SelectionChanged, and
            // the completed event gets the smallest selected work pane page, or -1.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ChangeSelectionByUndoRedoResult", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_cacheDataManager, i_undoRedoCommandKind, i_undoRedoChangeEventArgs);
                    
                // With no cache or no result, no reselection is possible, so the method reports
                // false without raising events.
                if (i_cacheDataManager == null)
                {
                    return isHandled;
                }
                
                // Same early return as above, for a missing undo/redo result.
                if (i_undoRedoChangeEventArgs == null)
                {
                    return isHandled;
                }
                
                ////-----------------
                //// 再選択データの取得
                ////-----------------
                CDtSelectionSet newSelectionSet = CDtDocumentEditAnalyzer.GetUndoRedoReselectionData(new CDtSelectionSet(this.GetDocumentTreeSelectedItemType(), this.GetDocumentTreeSelectedIndexes(), this.GetDocumentTreeRangeStartItem()), i_cacheDataManager, i_undoRedoCommandKind, i_undoRedoChangeEventArgs);

                    
                ////-----------------
                //// 選択の変更
                ////-----------------
                this.applySelectionSet(newSelectionSet, true);
                // Set only after applySelectionSet returns. If it throws, the finally block logs
                // false and the exception leaves the method.
                isHandled = true;

                ////-----------------
                //// 外部通知
                ////-----------------
                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(this.GetRoundedCurrentPageIndex(-1));

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeSelectionByUndoRedoResult", "Return = {0}", isHandled);    
            }

            // Returns true once a selection set has been applied, even if that set was empty.
            return isHandled;
        }

        /// <summary>
        /// 変更の通知の処理が終了したことを説明する。
        /// </summary>
        /// <param name="i_trigger">イベントトリガー</param>
        public void NotifyUnchanged(DtSelectionTrigger i_trigger)
        {
            // Reports a non-change. SelectionChanged fires with empty differences and the given
            // trigger, the work pane is pushed to the framework again, and the completed event
            // keeps the framework's current page unchanged.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".NotifyUnchanged", "Argument1 = {0}", i_trigger);

                this.notifyUnchanged(i_trigger);

                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".NotifyUnchanged");                
            }
        }

        /// <summary>
        /// ドキュメント全体を選択。
        /// </summary>
        /// <param name="i_trigger">イベントトリガー</param>
        /// <param name="i_isUserOperation">ユーザ操作によるものかどうか</param>
        public void SelectDocument(DtSelectionTrigger i_trigger, bool i_isUserOperation)
        {
            // Selects the whole document. Clearing the tree also empties the work pane. Selecting
            // the Document item at index 0 then expands the work pane to every page from 0 to the
            // page count minus one, and clears any original document selection.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SelectDocument", "Argument1 = {0} : Argument2 = {1}", i_trigger, i_isUserOperation);

                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// ドキュメント全体を選択する
                this.Selector.UnSelectTargetAll(DtSelectionTargets.DocumentTree);
                // The range start index 0 becomes a Document range start. The selector turns it
                // into work pane range start 0 when the document has pages, and null otherwise.
                this.Selector.SelectDocumentTree(
                    DtItemType.Document, 
                    new List<int> { 0 },
                    0);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, oldData, this.m_current);
                
                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);

                //// フレームワークへの反映
                this.applySelectionToFramework();
                
                ////-----------------
                //// 外部通知
                ////-----------------

                int currentPageIndex = -1;

                // For a user operation, the current page is the work pane range start: 0 for a
                // document with pages, or -1 when there are none. Otherwise the framework page is
                // kept if it is selected. Because every page is selected here, a framework page of
                // 12 stays 12.
                if (i_isUserOperation)
                {
                    if (this.m_current.WorkPaneRangeStartIndex != null)
                    {
                        currentPageIndex = this.m_current.WorkPaneRangeStartIndex.Value;
                    }
                }
                else
                {
                    currentPageIndex = this.GetRoundedCurrentPageIndex(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                }
                
                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(currentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SelectDocument");                
            }
        }
        
        /// <summary>
        /// 章を選択
        /// </summary>
        /// <param name="i_chapterIndexes">章indexリスト</param>
        /// <param name="i_rangeStartIndex">rangeStartの位置になるindex</param>
        /// <param name="i_trigger">イベントトリガー</param>
        /// <param name="i_isUserOperation">ユーザ操作によるものかどうか</param>
        public void SelectChapters(IList<int> i_chapterIndexes, int? i_rangeStartIndex, DtSelectionTrigger i_trigger, bool i_isUserOperation)
        {
            // Replaces the tree selection with the given chapters. The work pane then holds the
            // pages of those chapters, taken from the cache data, and any original document
            // selection is cleared.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SelectChapters", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_chapterIndexes, i_rangeStartIndex, i_trigger, i_isUserOperation);

                // A null list throws inside the try, so the end log entry is still written. An
                // empty list returns before the snapshot, which leaves the selection, the
                // framework and the events untouched.
                if (i_chapterIndexes == null)
                {
                    throw new ArgumentNullException("i_chapterIndexes");
                }

                if (i_chapterIndexes.Count == 0)
                {
                    return;
                }

                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// 章を選択する
                this.Selector.UnSelectTargetAll(DtSelectionTargets.DocumentTree);
                // The range start is a chapter index. Example: chapters [1,3] with range start 3
                // give a work pane range start at the first page of chapter 3. If that chapter has
                // no first page (a negative index), the first listed chapter that has one is used.
                this.Selector.SelectDocumentTree(
                    DtItemType.Chapter,
                    i_chapterIndexes,
                    i_rangeStartIndex);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, oldData, this.m_current);

                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);

                //// フレームワークへの反映
                applySelectionToFramework();
                
                ////-----------------
                //// 外部通知
                ////-----------------
                
                int currentPageIndex = -1;

                // Same rule as in SelectDocument. A user operation reports the work pane range
                // start, such as 20 when chapter 3 starts at page 20. Otherwise the framework page
                // is kept if selected, or else the smallest selected page is reported.
                if (i_isUserOperation)
                {
                    if (this.m_current.WorkPaneRangeStartIndex != null)
                    {
                        currentPageIndex = this.m_current.WorkPaneRangeStartIndex.Value;
                    }
                }
                else
                {
                    currentPageIndex = this.GetRoundedCurrentPageIndex(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                }

                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(currentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SelectChapters");                
            }                
        }

        /// <summary>
        /// ページを選択
        /// </summary>
        /// <param name="i_pageIndexes">ページindexリスト</param>
        /// <param name="i_rangeStartIndex">rangeStartの位置になるindex</param>
        /// <param name="i_trigger">イベントトリガー</param>
        /// <param name="i_isUserOperation">ユーザ操作によるものかどうか</param>
        public void SelectPages(IList<int> i_pageIndexes, int? i_rangeStartIndex, DtSelectionTrigger i_trigger, bool i_isUserOperation)
        {
            // Replaces the work pane with the given pages, and the tree becomes a Page selection
            // of those same pages. A null list throws. An empty list leaves the selection as it
            // is, because selectPages returns early, but SelectionChanged still fires with empty
            // differences and the framework push and completed event still follow.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SelectPages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndexes, i_rangeStartIndex, i_trigger, i_isUserOperation);

                if (i_pageIndexes == null)
                {
                    throw new ArgumentNullException("i_pageIndexes");
                }

                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// ページを選択する
                this.selectPages(i_pageIndexes, i_rangeStartIndex, false);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, oldData, this.m_current);

                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);

                //// フレームワークへの反映
                applySelectionToFramework();
                
                ////-----------------
                //// 外部通知
                ////-----------------
                int currentPageIndex = -1;

                // A user operation reports the given range start, which may be null and then gives
                // -1. Otherwise the framework page is kept when it is among the new pages, or else
                // the smallest new page is reported.
                if (i_isUserOperation)
                {
                    if (this.m_current.WorkPaneRangeStartIndex != null)
                    {
                        currentPageIndex = this.m_current.WorkPaneRangeStartIndex.Value;
                    }
                }
                else
                {
                    currentPageIndex = this.GetRoundedCurrentPageIndex(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                }
                   

                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(currentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SelectPages");                
            }                    
        }

        /// <summary>
        /// ワークペーンのページ選択をすべて解除する。
        /// </summary>
        /// <param name="i_trigger">イベントトリガー</param>
        /// <param name="i_isUserOperation">ユーザ操作によるものかどうか</param>
        public void UnSelectWorkPaneAll(DtSelectionTrigger i_trigger, bool i_isUserOperation)
        {
            // Clears the work pane. Re-applying the empty work pane also clears the tree and its
            // range start, so both areas end up empty. The original document selection is left as
            // it is. The framework's current page is reported unchanged.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UnSelectWorkPaneAll", "Argument1 = {0} : Argument2 = {1}", i_trigger, i_isUserOperation);

                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// ワークペーンの記録をクリア
                this.Selector.UnSelectTargetAll(DtSelectionTargets.WorkPane);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, oldData, this.m_current);

                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);

                //// フレームワークへの反映
                this.applySelectionToFramework();
                
                ////-----------------
                //// 外部通知
                ////-----------------

                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UnSelectWorkPaneAll");                
            }
        }

        /// <summary>
        /// ワークペーンのページを選択する。
        /// </summary>
        /// <param name="i_pageIndexes">選択するページindexリスト</param>
        /// <param name="i_modifierKeys">修飾キー</param>
        /// <param name="i_isUserOperation">ユーザ操作によるものかどうか</param>
        public void SelectWorkPane(IList<int> i_pageIndexes, ModifierKeys i_modifierKeys, bool i_isUserOperation)
        {
            // Both events report the WorkPane trigger whatever the caller's context.
            DtSelectionTrigger trigger = DtSelectionTrigger.WorkPane;

            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SelectWorkPane", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndexes, i_modifierKeys, i_isUserOperation);
                    
                // A null list throws. An empty list without modifiers still counts as a change but
                // adds no page.
                if (i_pageIndexes == null)
                {
                    throw new ArgumentNullException("i_pageIndexes");
                }

                ////-----------------
                //// 選択の変更
                ////-----------------

                //// 変更が必要かどうか調べる
                bool isChanged = true;
                // Holding either Ctrl or Shift, or both, counts as a modified click.
                bool hasModified = i_modifierKeys.HasFlag(ModifierKeys.Control) || i_modifierKeys.HasFlag(ModifierKeys.Shift);

                // With a modifier held, something changes only if at least one given page is not
                // yet selected. Example: with work pane {1,2,3}, a Shift call with [2,3] changes
                // nothing, but [3,4] does.
                if (hasModified)
                {
                    isChanged = false;

                    foreach (int index in i_pageIndexes)
                    {
                        if (!this.m_current.WorkPaneIndexes.Contains(index))
                        {
                            isChanged = true;
                            break;
                        }
                    }
                }

                // Even the unchanged branch ends with a completed event below, so callers always
                // receive one.
                if (isChanged)
                {
                    CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                    //// ワークペーンが選択対象
                    int? rangeStartIndex = this.m_current.WorkPaneRangeStartIndex;

                    // The existing range start is kept only when a modifier is held and a range
                    // start exists. Example: with range start 2, Ctrl with [5,6] keeps 2, while a
                    // call without modifiers moves it to 5.
                    if (rangeStartIndex == null || hasModified == false)
                    {
                        // ShiftキーもCtrlキーも押されていない場合は、rangeStartIndex を更新する
                        if (0 < i_pageIndexes.Count)
                        {
                            // The pages are then merged into the current work pane, skipping ones
                            // already present and without clearing first. The tree is rebuilt as a
                            // Page selection of every work pane page.
                            rangeStartIndex = i_pageIndexes[0];
                        }
                    }

                    //// ワークペーンの選択
                    this.Selector.SelectWorkPane(i_pageIndexes, rangeStartIndex);

                    //// 選択の変更に伴うイベントの作成
                    CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(trigger, oldData, this.m_current);

                    ////-----------------
                    //// イベント通知
                    ////-----------------
                    //// 選択を変更するに伴うイベントを通知
                    OnSelectionChanged(args);

                    //// フレームワークへの反映
                    this.applySelectionToFramework();                        
                }
                else
                {
                    // Raises SelectionChanged with empty differences and pushes the unchanged
                    // pages to the framework again.
                    this.notifyUnchanged(trigger);     
                }             
                    
                ////-----------------
                //// 外部通知
                ////-----------------

                int currentPageIndex = -1;

                // A user operation reports the smallest selected page, or -1 when none is
                // selected. Otherwise the framework's current page is reported without checking it
                // against the selection.
                if (i_isUserOperation)
                {
                    // Passing -1 means the rounding nearly always falls back to the minimum.
                    // Example: work pane {4,9} gives 4.
                    currentPageIndex = this.GetRoundedCurrentPageIndex(-1);
                }
                else
                {
                    currentPageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                }

                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(currentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);                    
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SelectWorkPane");                
            }
        }

        /// <summary>
        /// 元原稿を選択
        /// </summary>
        /// <param name="i_indexes">選択する元原稿のindexリスト</param>
        /// <param name="i_trigger">イベントトリガー</param>
        public void SelectOriginalDocument(IList<int> i_indexes, DtSelectionTrigger i_trigger)
        {
            // Replaces the original document selection with the given indexes, skipping
            // duplicates. Because the list is then non-empty, the tree and the work pane are
            // cleared, so the framework receives an empty page list.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SelectOriginalDocument", "Argument1 = {0} : Argument2 = {1}", i_indexes, i_trigger);
                    
                // A null list throws. An empty list returns before any change or event.
                if (i_indexes == null)
                {
                    throw new ArgumentNullException("i_indexes");
                }

                if (i_indexes.Count == 0)
                {
                    return;
                }

                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// 元原稿の選択を解除
                this.Selector.UnSelectTargetAll(DtSelectionTargets.OriginalDocument);

                //// 元原稿を選択
                this.Selector.SelectOriginalDocument(i_indexes);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, oldData, this.m_current);

                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);
                    
                //// フレームワークへの反映
                this.applySelectionToFramework();
                
                
                ////-----------------
                //// 外部通知
                ////-----------------
                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);                    
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SelectOriginalDocument");                
            }
        }

        /// <summary>
        /// 元原稿の選択をすべて解除する。
        /// </summary>
        /// <param name="i_trigger">イベントトリガー</param>
        public void UnSelectOriginalDocumentAll(DtSelectionTrigger i_trigger)
        {
            // Empties only the original document list. The tree and the work pane keep their
            // contents. The changed event always reports the WorkPane trigger rather than a value
            // from the caller.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UnSelectOriginalDocumentAll", "Argument1 = {0}", i_trigger);
                
                ////-----------------
                //// 選択の変更
                ////-----------------
                CDtSelectedData oldData = new CDtSelectedData(this.m_current);

                //// 元原稿選択の解除
                this.Selector.UnSelectTargetAll(DtSelectionTargets.OriginalDocument);

                //// 選択の変更に伴うイベントの作成
                CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(DtSelectionTrigger.WorkPane, oldData, this.m_current);                    

                ////-----------------
                //// イベント通知
                ////-----------------
                //// 選択を変更するに伴うイベントを通知
                OnSelectionChanged(args);
                    
                //// フレームワークへの反映
                this.applySelectionToFramework();
                
                
                ////-----------------
                //// 外部通知
                ////-----------------

                CDtSelectionChangeCompletedEventArgs finalArgs = createSelectionChangeCompletedEventArgs(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);

                // イベント通知
                OnSelectionChangeCompleted(finalArgs);                    
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UnSelectOriginalDocumentAll");                
            }
        }
        #endregion

        #region 外部参照メソッド（key: 外部参照メソッド2）
        /// <summary>
        /// Frameworkの選択を反映する
        /// </summary>
        internal void ApplyFrameworkSelection()
        {
            // Pulls the framework's selection back into this state. Framework pages take
            // precedence. If there are none but the tree has a selection, the selection is
            // cleared. If nothing is selected anywhere, the method only reports that nothing
            // changed.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ApplyFrameworkSelection");                

                //// フレームワークにで選択されているページ
                List<int> pageIndexes = new List<int>(this.m_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs);
                
                // Example: framework pages {7,3,9} replace the work pane with range start 3.
                // SelectPages raises both events, so the method returns straight after it.
                int? rangeStartIndex = null;
                if (0 < pageIndexes.Count)
                {
                    rangeStartIndex = pageIndexes.Min();

                    this.SelectPages(pageIndexes, rangeStartIndex, DtSelectionTrigger.Edit, false);
                    return;
                }

                // No pages are selected in the framework while the tree still selects something,
                // so both the tree and the work pane are cleared through the work pane path.
                if (!this.m_current.DocumentTreeItemType.Equals(DtItemType.None))
                {
                    // ドキュメントツリーで選択されているページ
                    this.UnSelectWorkPaneAll(DtSelectionTrigger.Edit, false);
                    return;
                }

                // This branch raises SelectionChanged with empty differences and pushes the empty
                // page list, but raises no SelectionChangeCompleted.
                this.notifyUnchanged(DtSelectionTrigger.Edit);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyFrameworkSelection");                                
            }
        }

        /// <summary>
        /// フレームワークで扱う現在のページを丸める。
        /// </summary>
        /// <param name="i_currentPageIndex">現在のページ</param>
        /// <returns>丸めた結果</returns>
        internal int GetRoundedCurrentPageIndex(int i_currentPageIndex)
        {
            // Starts at 0 only so the finally block has a value to log. Both branches below
            // overwrite it.
            int result = 0;

            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetRoundedCurrentPageIndex", "Argument1 = {0}", i_currentPageIndex);
                    
                // Keeps the requested page when it is selected. Otherwise it falls back to the
                // smallest selected page. Example: with work pane {4,7,9}, 7 gives 7, 2 gives 4,
                // and any value with an empty work pane gives -1.
                if (!this.m_current.WorkPaneIndexes.Contains(i_currentPageIndex))
                {
                    // DefaultIfEmpty makes Min return -1 for an empty work pane instead of
                    // throwing.
                    result = this.m_current.WorkPaneIndexes.DefaultIfEmpty(-1).Min();
                    return result;
                }

                result = i_currentPageIndex;
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetRoundedCurrentPageIndex", "Return = {0}", result);                
            }

            return result;
        }

        /// <summary>
        /// 現在のドキュメントの選択状態を表すアイテムの種類を返す。
        /// </summary>
        /// <returns>アイテムの種類</returns>
        internal DtItemType GetDocumentTreeSelectedItemType()
        {
            // An enum value, so callers cannot change the state through it.
            return this.m_current.DocumentTreeItemType;
        }

        /// <summary>
        /// ドキュメントツリーで選択されているアイテムのindexを返す
        /// </summary>
        internal IList<int> GetDocumentTreeSelectedIndexes()
        {
            // Returns a new list so callers cannot change the live tree indexes.
            return new List<int>(this.m_current.DocumentTreeIndexes);
        }

        /// <summary>
        /// ドキュメントツリーのRangeStartとなっているアイテム情報を返す
        /// </summary>
        internal CDtItemTypeIndexPair GetDocumentTreeRangeStartItem()
        {
            // Returns a copy made by Copy, so the live range start cannot be changed through the
            // result.
            return CDtItemTypeIndexPair.Copy(this.m_current.DocumentTreeRangeStartItem);
        }

        /// <summary>
        /// ワークペーンで選択されているページのindexを返す
        /// </summary>
        internal IList<int> GetWorkPaneSelectedIndexes()
        {
            // Returns a copy of the work pane indexes, in their stored order.
            return new List<int>(this.m_current.WorkPaneIndexes);
        }

        /// <summary>
        /// 選択されている元原稿のindexリストを返す
        /// </summary>
        internal IList<int> GetOriginalDocumentSelectedIndexes()
        {
            // Returns a copy of the original document indexes.
            return new List<int>(this.m_current.OriginalDocumentIndexes);
        }

        /// <summary>
        /// 外部からのアップデートの通知前の準備を行う
        /// </summary>
        internal void PrepareEdit(CDtBinderCacheDataManager i_cacheDataManager)
        {
            // Connects the selector to the live state object and to the cache used for chapter and
            // page lookups. This must run before selector-based methods. Calling it again replaces
            // the cache.
            this.Selector.Initialize(this.m_current, i_cacheDataManager);
        }

        /// <summary>
        /// 構成要素の変更による選択状態の変更処理を行う
        /// </summary>
        internal void UpdatePageIndexesFromCompositionChange(CDtBinderChangeEventArgs i_eventArgs, CDtBinderCacheDataManager i_cacheDataManager)
        {
            // Handles a composition change that comes with a binder event.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UpdatePageIndexesFromCompositionChange", "Argument1 = {0} : Argument2 = {1}", i_eventArgs, i_cacheDataManager);

                // A null event leaves everything unchanged.
                if (i_eventArgs == null)
                {
                    return;
                }

                // Acts only in INSERT import mode; other modes leave the selection as it is. The
                // reselection replaces the tree without raising SelectionChanged, but the
                // framework is still updated. No completed event is raised.
                if (i_eventArgs.ImportMode.Equals(DtImportMode.INSERT))
                {
                    //// 再選択データの取得
                    CDtSelectionSet reselectionSet = CDtDocumentEditAnalyzer.GetSyncImportReselectionData(new CDtSelectionSet(this.GetDocumentTreeSelectedItemType(), this.GetDocumentTreeSelectedIndexes(), this.GetDocumentTreeRangeStartItem()), i_cacheDataManager, i_eventArgs);

                    //// 選択の変更
                    this.applySelectionSet(reselectionSet, false);
                }
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UpdatePageIndexesFromCompositionChange");
            }
        }

        /// <summary>
        /// 構成要素の変更による選択状態の変更処理を行う
        /// </summary>
        internal void UpdatePageIndexesFromCompositionChange(CDtImportUpdateViewInformation i_updateInformation)
        {
            // Adds the pages touched by an import update to the work pane, based on what the tree
            // currently selects. Only Document and Chapter tree selections produce pages. Page or
            // None selections leave the list empty, and then nothing changes.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UpdatePageIndexesFromCompositionChange", "Argument1 = {0}", i_updateInformation);

                // A null update returns without changes.
                if (i_updateInformation == null)
                {
                    return;
                }
                
                // The as cast gives null for any other information type, which skips all
                // processing.
                CDtViewUpdateInformation updateInformation = i_updateInformation.Information as CDtViewUpdateInformation;

                if (updateInformation != null)
                {
                    CDtCompositionPlace firstPlace = updateInformation.ImageUpdateInformation.FirstPlace;
                    CDtCompositionPlace lastPlace = updateInformation.ImageUpdateInformation.LastPlace;

                    // Both ends must be present and valid, or no page range can be built.
                    if (firstPlace == null || firstPlace.IsInvalid || lastPlace == null || lastPlace.IsInvalid)
                    {
                        return;
                    }

                    // A negative page position at either end also stops the update.
                    if (firstPlace.PageIndex < 0 || lastPlace.PageIndex < 0)
                    {
                        return;
                    }

                    // Collects document-wide page indexes. They are merged into the work pane at
                    // the end.
                    List<int> targetIndexes = new List<int>();

                    if (this.m_current.DocumentTreeItemType.Equals(DtItemType.Document))
                    {
                        // With the whole document selected, every page between the two ends is
                        // affected. Example: ends that map to pages 5 and 8 give [5,6,7,8].
                        int firstPageIndex = updateInformation.GetPageIndex(firstPlace);
                        int lastPageIndex = updateInformation.GetPageIndex(lastPlace);

                        for (int pageIndex = firstPageIndex; pageIndex <= lastPageIndex; pageIndex++)
                        {
                            targetIndexes.Add(pageIndex);
                        }
                    }
                    else if (this.m_current.DocumentTreeItemType.Equals(DtItemType.Chapter))
                    {
                        // Walks the chapters from the first end to the last end. Example: ends at
                        // (chapter 1, page 3) and (chapter 3, page 2), with chapters 1 and 3
                        // selected and chapter 1 holding 5 pages, give chapter 1 pages 3 to 4 and
                        // chapter 3 pages 0 to 2. Chapter 2 is skipped.
                        for (int chapterIndex = firstPlace.ChapterIndex; chapterIndex <= lastPlace.ChapterIndex; chapterIndex++)
                        {
                            // Pages of unselected chapters are not selected, so they are not
                            // added.
                            if (!this.m_current.DocumentTreeIndexes.Contains(chapterIndex))
                            {
                                // 章が選択対象でなければ、章のページを対象にする必要はない
                                continue;
                            }
                            
                            // Inner chapters start at page 0; only the first chapter starts at the
                            // first end's page.
                            int pageIndexStart = 0;
                            if (chapterIndex == firstPlace.ChapterIndex)
                            {
                                pageIndexStart = firstPlace.PageIndex;
                            }
                            // The last chapter ends at the last end's page. Other chapters run to
                            // their page count minus one.
                            int pageIndexEnd = 0;
                            if (chapterIndex == lastPlace.ChapterIndex)
                            {
                                pageIndexEnd = lastPlace.PageIndex;
                            }
                            else
                            {
                                pageIndexEnd = updateInformation.GetChapterPageCount(chapterIndex) - 1;
                            }

                            for (int pageIndex = pageIndexStart; pageIndex <= pageIndexEnd; pageIndex++)
                            {
                                var place = new CDtCompositionPlace(chapterIndex, pageIndex);
                                
                                // Converts a position within a chapter into a document-wide page
                                // index.
                                int targetIndex = updateInformation.GetPageIndex(place);
                                targetIndexes.Add(targetIndex);
                            }
                        }
                    }
                    
                    // Merges these pages into the current work pane. No SelectionChanged or
                    // completed event is raised for them.
                    this.updatePageIndexesFromCompositionChange(targetIndexes);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UpdatePageIndexesFromCompositionChange");                
            }
        }
        #endregion

        #region 外部参照メソッド（内部イベント用）
        /// <summary>
        /// 選択変更イベントを通知する
        /// </summary>
        /// <param name="i_args"></param>
        protected void OnSelectionChanged(CDtSelectionChangedEventArgs i_args)
        {
            // Handlers run in order of subscription on the calling thread. An exception from a
            // handler passes back through the caller's finally logging.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, i_args);
            }
        }

        /// <summary>
        /// 選択変更完了イベントを通知する
        /// </summary>
        /// <param name="i_args"></param>
        protected void OnSelectionChangeCompleted(CDtSelectionChangeCompletedEventArgs i_args)
        {
            // Same pattern as above, for the completed event.
            if (SelectionChangeCompleted != null)
            {
                SelectionChangeCompleted(this, i_args);
            }
        }
        #endregion
        
        #region 内部メソッド
        /// <summary>
        /// 変更の通知の処理が終了したことを説明する
        /// </summary>
        /// <param name="i_trigger">イベントトリガー</param>
        private void notifyUnchanged(DtSelectionTrigger i_trigger)
        {
            // The same object serves as both old and new data, so the item type counts as
            // unchanged and every added and removed list comes out empty.
            CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(i_trigger, this.m_current, this.m_current);

            // 選択の変更に伴うイベントを通知
            OnSelectionChanged(args);

            //// フレームワークへの反映
            this.applySelectionToFramework();
        }

        /// <summary>
        /// 選択情報を反映
        /// </summary>
        /// <param name="i_selectionSet">選択情報</param>
        /// <param name="i_raisesSelectionChanged">選択変化通知を出すかどうか</param>
        private void applySelectionSet(CDtSelectionSet i_selectionSet, bool i_raisesSelectionChanged)
        {
            // Replaces the tree selection with a selection set. Setting raisesSelectionChanged to
            // false suppresses only SelectionChanged; the framework is always updated. No
            // completed event is raised here, so callers raise it when they need one.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionStart("CDtSelectionManager.applySelectionSet", "Argument1 = {0} : Argument2 = {1}", i_selectionSet, i_raisesSelectionChanged);

                // A snapshot is needed only to compute the difference for the event.
                CDtSelectedData oldData = null;
                if (i_raisesSelectionChanged)
                {
                    oldData = new CDtSelectedData(this.m_current);
                }

                // Clearing the tree also empties the work pane and its range start, while original
                // documents are kept. A null set therefore leaves the tree and the work pane
                // empty.
                this.Selector.UnSelectTargetAll(DtSelectionTargets.DocumentTree);

                // 再選択情報に従って選択
                if (i_selectionSet != null)
                {
                    // Document, Chapter and Page sets are expanded into work pane pages. The range
                    // start passed here is null, so only the set's own range start below decides
                    // it.
                    switch (i_selectionSet.ItemType)
                    {
                        case DtItemType.Document:
                        case DtItemType.Chapter:
                        case DtItemType.Page:
                            this.Selector.SelectDocumentTree(i_selectionSet.ItemType, i_selectionSet.Indexes, null);
                            break;

                        // A None type leaves the selection as cleared above.
                        case DtItemType.None:
                        default:
                            // 初期化処理まで
                            break;
                    }

                    // Setting the range start re-applies the tree, which works out the work pane
                    // range start again. Example: range start Page 4 gives work pane range start
                    // 4.
                    if (i_selectionSet.RangeStartItem != null)
                    {
                        // 範囲選択の開始地点を更新
                        this.Selector.UpdateRangeStartItem(i_selectionSet.RangeStartItem);
                    }
                }

                // The event reports the Edit trigger, because these sets come from edits and
                // imports.
                if (i_raisesSelectionChanged)
                {
                    //// 選択の変更に伴うイベントの作成
                    CDtSelectionChangedEventArgs args = createSelectionChangedEventArgs(DtSelectionTrigger.Edit, oldData, this.m_current);

                    // 選択の変更に伴うイベントを通知
                    this.OnSelectionChanged(args);
                }

                //// フレームワークへの反映
                this.applySelectionToFramework();
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSelectionManager.applySelectionSet");           
            }
        }
        #endregion

        #region 静的メソッド
        /// <summary>
        /// 選択変化のイベント引数作成
        /// </summary>
        /// <param name="i_trigger">トリガー</param>
        /// <param name="i_oldData">古い情報</param>
        /// <param name="i_newData">新しい情報</param>
        private static CDtSelectionChangedEventArgs createSelectionChangedEventArgs(DtSelectionTrigger i_trigger, CDtSelectedData i_oldData, CDtSelectedData i_newData)
        {
            //// 選択したインデックスを算出
            CDtSelectionChangedEventArgs args = new CDtSelectionChangedEventArgs() { Trigger = i_trigger };

            // The tree difference carries both item types so listeners can tell a type switch
            // apart from a change of membership.
            var documentTreeChangedData = new CDtSelectionChangedEventArgs.CDtDocumentTreeChangedData();
            documentTreeChangedData.NewItemType = i_newData.DocumentTreeItemType;
            documentTreeChangedData.OldItemType = i_oldData.DocumentTreeItemType;
            
            // After a type switch, indexes of different types cannot be compared. Example: old
            // Chapter [0] and new Page [0,1] give added [0,1] and removed [0].
            if (documentTreeChangedData.IsItemTypeChanged)
            {
                // アイテム種類の違うものは元の情報をそのまま反映する
                documentTreeChangedData.AddedIndexes.AddRange(i_newData.DocumentTreeIndexes);
                documentTreeChangedData.RemovedIndexes.AddRange(i_oldData.DocumentTreeIndexes);
            }
            else
            {
                // Same type: Except gives set differences without duplicates. Example: old Page
                // [1,2] and new Page [2,3] give added [3] and removed [1].
                documentTreeChangedData.AddedIndexes.AddRange(i_newData.DocumentTreeIndexes.Except(i_oldData.DocumentTreeIndexes));
                documentTreeChangedData.RemovedIndexes.AddRange(i_oldData.DocumentTreeIndexes.Except(i_newData.DocumentTreeIndexes));
            }

            args.DocumentTreeChangedData = documentTreeChangedData;
            

            // Original document indexes are compared by set difference only, since they carry no
            // item type.
            var originalDocumentListChangedData = new CDtSelectionChangedEventArgs.CDtChangedIndexes();
            originalDocumentListChangedData.AddedIndexes.AddRange(i_newData.OriginalDocumentIndexes.Except(i_oldData.OriginalDocumentIndexes));
            originalDocumentListChangedData.RemovedIndexes.AddRange(i_oldData.OriginalDocumentIndexes.Except(i_newData.OriginalDocumentIndexes));

            args.OriginalDocumentListChangedData = originalDocumentListChangedData;
            
            
            // Work pane page differences. Example: {0,1,2} going to {2,3} gives added [3] and
            // removed [0,1].
            var workPaneChangedData = new CDtSelectionChangedEventArgs.CDtChangedIndexes();
            workPaneChangedData.AddedIndexes.AddRange(i_newData.WorkPaneIndexes.Except(i_oldData.WorkPaneIndexes));
            workPaneChangedData.RemovedIndexes.AddRange(i_oldData.WorkPaneIndexes.Except(i_newData.WorkPaneIndexes));

            args.WorkPaneChangedData = workPaneChangedData;

            return args;
        }

        /// <summary>
        /// ドキュメント情報に影響のある選択変更がされたかどうかを調べる
        /// </summary>
        private static bool isDocumentItemSelectionChanged(CDtSelectionChangedEventArgs i_args)
        {
            // A null argument or missing tree data counts as no change.
            bool result = false;

            if (i_args != null && i_args.DocumentTreeChangedData != null)
            {
                // Any added or removed tree index counts as a change, including a pure type
                // switch.
                if (0 < i_args.DocumentTreeChangedData.AddedIndexes.Count || 0 < i_args.DocumentTreeChangedData.RemovedIndexes.Count)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 選択変化のイベント引数作成
        /// </summary>
        /// <param name="i_currentPageIndexWithinSelectedPage">現在のページ</param>
        private static CDtSelectionChangeCompletedEventArgs createSelectionChangeCompletedEventArgs(int i_currentPageIndexWithinSelectedPage)
        {
            // Wraps the chosen current page index for the completed event. A value of -1 passes
            // through unchanged.
            return new CDtSelectionChangeCompletedEventArgs(i_currentPageIndexWithinSelectedPage);
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 現在のページを調べる
        /// </summary>
        /// <param name="i_itemType">選択アイテムの種類</param>
        /// <param name="i_targetIndex">割り当てる対象</param>
        /// <param name="i_modifierKeys">修飾キー</param>
        /// <param name="i_trigger">イベントトリガー</param>
        private int analyzeCurrentPageIndex(DtItemType i_itemType, int i_targetIndex, ModifierKeys i_modifierKeys, DtSelectionTrigger i_trigger)
        {
            // Starts as -1, which is returned whenever no candidate page can be found.
            int result = -1;
            
            // The page the click points at. It remains -1 for triggers other than the tree and the
            // work pane.
            int candidatePageIndex = -1;
            // Records that the candidate is the framework's page rather than a page derived from
            // the click, which changes the fallback below.
            bool isUsedOriginalCurrentPageIndex = false;
            
            // 選択したのは何か
            if (i_trigger.Equals(DtSelectionTrigger.DocumentTree))
            {
                // For a tree click, the candidate depends on the item type clicked.
                switch (i_itemType)
                {
                    case DtItemType.Document:
                        // The whole document maps to its first page.
                        candidatePageIndex = 0;
                        break;

                    case DtItemType.Chapter:
                        // A chapter maps to its first page, taken from the cache. A negative
                        // result means it has no page to point at.
                        candidatePageIndex = this.Selector.GetRangeStartPageIndex(i_targetIndex);

                        if (candidatePageIndex < 0)
                        {
                            // Falls back to the framework's current page and records that the
                            // fallback was used.
                            candidatePageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                            isUsedOriginalCurrentPageIndex = true;
                        }

                        break;

                    case DtItemType.Page:
                        // A page click points directly at that page.
                        candidatePageIndex = i_targetIndex;
                        break;

                    case DtItemType.None:
                    default:
                        // None, or an unknown type, gives no candidate and so a result of -1.
                        candidatePageIndex = -1;
                        break;
                }
            }
            else if (i_trigger.Equals(DtSelectionTrigger.WorkPane))
            {
                // A work pane click always carries a page index.
                candidatePageIndex = i_targetIndex;
            }
            
            // 調べる
            if (0 <= candidatePageIndex)
            {
                // 選ばれた中から選ぶ
                if (this.m_current.WorkPaneIndexes.Contains(candidatePageIndex))
                {
                    // The clicked page is still selected, so it becomes current.
                    result = candidatePageIndex;
                }
                else
                {
                    // The candidate is not selected, which happens after a Ctrl-click deselection
                    // for example, and only Ctrl (not Shift) is held.
                    if ((i_modifierKeys & ModifierKeys.Shift) == ModifierKeys.None &&
                        (i_modifierKeys & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        // 前回、現在ページだったものを除いて選択されていたとき、現在ページは続投。初めての選択ならドキュメント先頭
                        if (this.m_current.WorkPaneIndexes.Count == 0)
                        {
                            // With an empty work pane, the candidate is reported even though it is
                            // not selected.
                            result = candidatePageIndex;                            
                        }
                        else
                        {
                            // The candidate is not selected, so rounding yields the smallest
                            // selected page. Example: Ctrl-clicking page 6 out of {2,6,8} leaves
                            // {2,8} and gives 2.
                            result = this.GetRoundedCurrentPageIndex(candidatePageIndex);
                        }
                    }
                    else if (!isUsedOriginalCurrentPageIndex)
                    {
                        // 通常時 フレームワークの現在ページにできるだけ近いページ。
                        result = this.GetRoundedCurrentPageIndex(this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                    }
                    else
                    {
                        // The fallback framework page is reported as it is, even if it is not
                        // selected.
                        result = candidatePageIndex;
                    }
                }
            }
           
            return result;
        }

        /// <summary>
        /// フレームワークへ選択状態を反映する
        /// </summary>
        private void applySelectionToFramework()
        {
            // Pushes the work pane pages to the framework as its page selection. The first
            // argument is passed as null. Both branches below give a fresh list, empty when no
            // page is selected.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionStart("CDtSelectionManager.applySelectionToFramework");            
                
                List<int> indexes = new List<int>();
                if (0 < this.m_current.WorkPaneIndexes.Count)
                {
                    indexes = new List<int>(this.m_current.WorkPaneIndexes);
                }
                else
                {
                    indexes = new List<int>();
                }


                // Called after SelectionChanged in the public paths, so listeners see the new
                // state before the framework is updated.
                this.m_commonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, indexes);
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSelectionManager.applySelectionToFramework");                            
            }
        }
        
        /// <summary>
        /// ワークペーンを対象に選択
        /// </summary>
        /// <param name="i_pageIndexes">ページindex配列</param>
        /// <param name="i_rangeStartIndex">rangeStartの位置になるindex</param>
        /// <param name="i_isAppend">追加かどうか</param>
        private void selectPages(IList<int> i_pageIndexes, int? i_rangeStartIndex, bool i_isAppend)
        {
            // Replaces (or, when i_isAppend is true, extends) the work pane and rebuilds the tree
            // from it. Throws a NullReferenceException on a null list, because it reads Count.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionStart("CDtSelectionManager.selectPages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndexes, i_rangeStartIndex, i_isAppend);

                // An empty list returns before clearing, so the previous selection survives.
                if (i_pageIndexes.Count == 0)
                {
                    return;
                }

                // Clearing the work pane also clears the tree through the re-apply step. The pages
                // added next rebuild the tree as a Page selection.
                if (!i_isAppend)
                {
                    // 初期化
                    this.Selector.UnSelectTargetAll(DtSelectionTargets.WorkPane);
                }

                // ワークペーンを選択して、ドキュメントツリーへ反映する
                this.Selector.SelectWorkPane(i_pageIndexes, i_rangeStartIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSelectionManager.selectPages");
            }
        }

        /// <summary>
        /// 更新による更新情報を用いて次の更新事項を求める
        /// </summary>
        /// <param name="i_targetIndexes">新しいページインデックス情報</param>
        private void updatePageIndexesFromCompositionChange(IEnumerable<int> i_targetIndexes)
        {
            // Merges pages from an import into the work pane directly through the static selector
            // helper, so the selector's own data is not needed here.
            try
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionStart("CDtSelectionManager.updatePageIndexesFromCompositionChange", "Argument1 = {0}", i_targetIndexes);                

                // A null or empty input leaves the state and the framework unchanged.
                if (i_targetIndexes != null && 0 < i_targetIndexes.Count())
                {
                    // An existing work pane range start is kept. Otherwise the smallest new page
                    // becomes the range start. Example: [8,5,6] with no range start gives 5.
                    int? rangeStartIndex = this.m_current.WorkPaneRangeStartIndex;
                    if (!rangeStartIndex.HasValue)
                    {
                        rangeStartIndex = i_targetIndexes.Min();
                    }

                    // ワークペーンを、選択して、ドキュメントツリーを設定
                    CDtSelector.UpdateWorkPane(i_targetIndexes, rangeStartIndex, this.m_current);
                
                    // The tree is not rebuilt from the merged pages; only the framework receives
                    // the new page list.
                    this.applySelectionToFramework();
                }
            }
            finally
            {
                // メソッドの入口、出口のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSelectionManager.updatePageIndexesFromCompositionChange");                                
            }
        }
        #endregion
                
        #region サブクラス
        /// <summary>
        /// 選択対象
        /// </summary>
        [Flags]
        private enum DtSelectionTargets
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,

            /// <summary>
            /// ドキュメントツリー
            /// </summary>
            DocumentTree = 0x001,

            /// <summary>
            /// 元原稿
            /// </summary>
            OriginalDocument = 0x002,

            /// <summary>
            /// 作業エリア
            /// </summary>
            WorkPane = 0x004,
        }
        
        /// <summary>
        /// 選択データ
        /// </summary>
        private class CDtSelectedData
        {
            #region プロパティ
            /// <summary>
            /// None means nothing is selected in the tree. Any other value tells which kind of item
            /// DocumentTreeIndexes holds.
            /// </summary>
            internal DtItemType DocumentTreeItemType { get; set; }

            /// <summary>
            /// The anchor for Shift range selection in the tree. It may be null.
            /// </summary>
            internal CDtItemTypeIndexPair DocumentTreeRangeStartItem { get; set; }
            
            /// <summary>
            /// Indexes of the selected tree items, all of the type given by DocumentTreeItemType.
            /// Their order is kept, and Shift-range selection puts the clicked item last.
            /// </summary>
            internal List<int> DocumentTreeIndexes { get; private set; }

            /// <summary>
            /// Selected original documents. While this list is non-empty, the tree and the work
            /// pane are kept empty.
            /// </summary>
            internal List<int> OriginalDocumentIndexes { get; private set; }
            
            /// <summary>
            /// The anchor page for the work pane. It may be null.
            /// </summary>
            internal int? WorkPaneRangeStartIndex { get; set; }

            /// <summary>
            /// Selected page indexes in the work pane. This is the list that is pushed to the
            /// framework.
            /// </summary>
            internal List<int> WorkPaneIndexes { get; private set; }
            #endregion

            #region コンストラクタ
            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal CDtSelectedData()
            {
                // An empty selection: no item type, no anchors and empty lists.
                this.DocumentTreeItemType = DtItemType.None;
                this.DocumentTreeRangeStartItem = null;
                this.DocumentTreeIndexes = new List<int>();

                this.OriginalDocumentIndexes = new List<int>();

                this.WorkPaneRangeStartIndex = null;
                this.WorkPaneIndexes = new List<int>();
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_originalData">元のデータ</param>
            internal CDtSelectedData(CDtSelectedData i_originalData)
            {
                // Deep copy: the lists are new and the range start is copied through Copy, so
                // later changes to the live state leave the snapshot intact. A null argument
                // throws.
                this.DocumentTreeItemType = i_originalData.DocumentTreeItemType;
                this.DocumentTreeRangeStartItem = CDtItemTypeIndexPair.Copy(i_originalData.DocumentTreeRangeStartItem);
                this.DocumentTreeIndexes = new List<int>(i_originalData.DocumentTreeIndexes);

                this.OriginalDocumentIndexes = new List<int>(i_originalData.OriginalDocumentIndexes);

                this.WorkPaneRangeStartIndex = i_originalData.WorkPaneRangeStartIndex;
                this.WorkPaneIndexes = new List<int>(i_originalData.WorkPaneIndexes);
            }
            #endregion
        }

        /// <summary>
        /// 選択クラス内部クラス
        /// </summary>
        private class CDtSelector
        {
            /// <summary>
            /// The state object being changed, shared with the manager through Initialize. It is
            /// null until then.
            /// </summary>
            private CDtSelectedData m_data;

            /// <summary>
            /// Supplies page counts and chapter-to-page lookups. It is null until Initialize.
            /// </summary>
            private CDtBinderCacheDataManager m_cacheDataManager;

            #region コンストラクタ
            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal CDtSelector()
            {
            }
            #endregion

            #region 静的メソッド
            /// <summary>
            /// Merges pages into the given data, skipping duplicates, and sets the range start. The
            /// tree is neither touched nor rebuilt.
            /// </summary>
            internal static void UpdateWorkPane(IEnumerable<int> i_targetIndexes, int? i_rangeStartIndex, CDtSelectedData io_selectedData)
            {
                selectWorkPane(i_targetIndexes, false, io_selectedData);
                io_selectedData.WorkPaneRangeStartIndex = i_rangeStartIndex;
            }
            #endregion

            #region 外部参照メソッド
            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="i_data">選択情報</param>
            /// <param name="i_cacheDataManager">キャッシュ情報</param>
            internal void Initialize(CDtSelectedData i_data, CDtBinderCacheDataManager i_cacheDataManager)
            {
                // Stores references, not copies. From here on, every change made by the selector
                // shows up in the manager's current state.
                this.m_data = i_data;
                this.m_cacheDataManager = i_cacheDataManager;
            }

            /// <summary>
            /// 選択を変更する
            /// </summary>
            /// <param name="i_itemType">選択アイテムの種類</param>
            /// <param name="i_targetIndex">割り当てる対象</param>
            /// <param name="i_modifierKeys">修飾キー</param>
            /// <param name="i_trigger">イベントトリガー</param>
            internal void ChangeSelection(DtItemType i_itemType, int i_targetIndex, ModifierKeys i_modifierKeys, DtSelectionTrigger i_trigger)
            {
                // トリガーによって変更可能な対象を変更
                // ドキュメントツリーからの選択は、ワークペーンは変更できない。
                // ワークペーンからの選択は、ドキュメントツリーは変更できない。
                bool isWorkPaneChange = false;
                // A work pane click first turns the work pane into a page tree selection, so the
                // modifier logic runs against the tree.
                if (i_trigger.Equals(DtSelectionTrigger.WorkPane))
                {
                    isWorkPaneChange = true;
                }
                else if (!i_trigger.Equals(DtSelectionTrigger.DocumentTree))
                {
                    // Any trigger other than WorkPane or DocumentTree throws before the state is
                    // touched.
                    throw new ArgumentException("i_triggerの指定が不正");
                }
                
                // 修飾キーによって、変更を調べる
                CDtItemTypeIndexPair rangeStartItem = null;
                // Shift+Ctrl is checked first, because the Shift-only test below would also match
                // when both keys are held.
                if ((i_modifierKeys & ModifierKeys.Shift) == ModifierKeys.Shift &&
                     (i_modifierKeys & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // Example: with work pane {2,3}, the tree becomes Page [2,3] with a page range
                    // start before the range is extended.
                    if (isWorkPaneChange)
                    {
                        // ワークペーン適用
                        this.applyWorkPaneSelection();
                    }
                    
                    // Adds the range to the existing selection and keeps the anchor.
                    rangeStartItem = this.changeSelectionWithShiftAndCtrlKey(i_itemType, i_targetIndex);
                }
                else if ((i_modifierKeys & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    // A work pane Shift-click may select without an anchor. A tree Shift-click
                    // without an anchor changes nothing.
                    bool canSelectWithoutRangeStartIndex = false;
                    if (isWorkPaneChange)
                    {
                        this.applyWorkPaneSelection();
                        canSelectWithoutRangeStartIndex = true;
                    }

                    // Replaces the selection with the range from the anchor to the target.
                    rangeStartItem = this.changeSelectionWithShiftKey(i_itemType, i_targetIndex, canSelectWithoutRangeStartIndex);
                }
                else if ((i_modifierKeys & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // Toggles the target item, after mirroring the work pane into the tree for
                    // work pane clicks.
                    if (isWorkPaneChange)
                    {
                        // ワークペーン適用
                        this.applyWorkPaneSelection();
                    }

                    // Example: tree Page [2,3] with a Ctrl-click on page 5 gives [2,3,5] and
                    // anchor Page 5. A second Ctrl-click on 5 removes it again.
                    rangeStartItem = this.changeSelectionWithCtrlKey(i_itemType, i_targetIndex);
                }
                else
                {
                    // A plain click selects only the target and anchors on it. The prior work pane
                    // mirroring is not needed, since the tree is cleared anyway.
                    rangeStartItem = this.changeSelectionWithoutModifierKeys(i_itemType, i_targetIndex);
                }

                // ドキュメントツリーの状態を変更
                this.m_data.DocumentTreeRangeStartItem = rangeStartItem;
                // Rebuilds the work pane from the final tree and derives the work pane anchor from
                // the tree anchor.
                this.applyDocumentTreeSelection();
            }

            /// <summary>
            /// 選択をすべて解除します。
            /// </summary>
            /// <param name="i_targets">対象となる選択領域</param>
            internal void UnSelectTargetAll(DtSelectionTargets i_targets)
            {
                // Clears the given areas, then re-applies one of them so the other areas follow.
                this.unSelectTargetAll(i_targets);
                
                // 選択状態を再反映しておく
                if (i_targets.HasFlag(DtSelectionTargets.DocumentTree))
                {
                    // Checked in the order tree, original document, work pane. With combined
                    // flags, only the first match is re-applied. Re-applying an empty tree empties
                    // the work pane as well.
                    this.applyDocumentTreeSelection();                    
                }
                else if (i_targets.HasFlag(DtSelectionTargets.OriginalDocument))
                {
                    // With an emptied original document list, re-applying it has no effect.
                    this.applyOriginalDocumentSelection();
                }
                else if (i_targets.HasFlag(DtSelectionTargets.WorkPane))
                {
                    // Re-applying an empty work pane clears the tree and its anchor as well.
                    this.applyWorkPaneSelection();
                }
            }

            /// <summary>
            /// ドキュメントツリーで指定した種類のアイテム選択する。
            /// </summary>
            /// <param name="i_itemType">アイテムの種類</param>
            /// <param name="i_targetIndexes">対象のindexリスト</param>
            /// <param name="i_rangeStartIndex">範囲選択の始点</param>
            internal void SelectDocumentTree(DtItemType i_itemType, IEnumerable<int> i_targetIndexes, int? i_rangeStartIndex)
            {
                // An item of a type different from the current one replaces the tree selection
                // instead of being mixed in with it.
                if (!isSelectableType(i_itemType))
                {
                    this.unSelectTargetAll(DtSelectionTargets.DocumentTree);
                }

                // Adds each index once. The item type is set when an index is first added.
                selectDocumentTree(i_itemType, i_targetIndexes, false);

                // Without a range start, the anchor is left as it is: null after a clear, or the
                // previous anchor.
                if (i_rangeStartIndex.HasValue)
                {
                    this.m_data.DocumentTreeRangeStartItem = new CDtItemTypeIndexPair(i_itemType, i_rangeStartIndex.Value);
                }

                // Expands the tree into work pane pages and clears original documents unless the
                // type is None.
                this.applyDocumentTreeSelection();
            }

            /// <summary>
            /// ワークペーンを選択する。
            /// </summary>
            /// <param name="i_targetIndexes">対象のindexリスト</param>
            /// <param name="i_rangeStartIndex">範囲選択の始点</param>
            internal void SelectWorkPane(IEnumerable<int> i_targetIndexes, int? i_rangeStartIndex)
            {
                // Merges pages into the existing work pane without clearing it, skipping
                // duplicates.
                selectWorkPane(i_targetIndexes, false, this.m_data);
                // A null value removes the work pane anchor, and then the tree anchor is left
                // unset.
                this.m_data.WorkPaneRangeStartIndex = i_rangeStartIndex;

                // Rebuilds the tree as a Page selection of all work pane pages. This also clears
                // original documents when any page is selected.
                this.applyWorkPaneSelection();
            }

            /// <summary>
            /// 指定したワークペーンの選択を解除する
            /// </summary>
            /// <param name="i_targetIndexes">対象のindexリスト</param>
            /// <param name="i_rangeStartIndex">範囲選択の始点</param>
            internal void UnSelectWorkPane(IEnumerable<int> i_targetIndexes, int? i_rangeStartIndex)
            {
                // Removes the given pages, sets the anchor and rebuilds the tree from the
                // remaining pages.
                unSelectWorkPane(i_targetIndexes);
                
                this.m_data.WorkPaneRangeStartIndex = i_rangeStartIndex;
                
                this.applyWorkPaneSelection();
            }

            /// <summary>
            /// 元原稿を選択する。
            /// </summary>
            /// <param name="i_indexes">対象のindexリスト</param>
            internal void SelectOriginalDocument(IList<int> i_indexes)
            {
                // 元原稿データの選択
                foreach (int index in i_indexes)
                {
                    // Adds each index once, keeping any indexes that were already selected.
                    if (!this.m_data.OriginalDocumentIndexes.Contains(index))
                    {
                        this.m_data.OriginalDocumentIndexes.Add(index);
                    }
                }

                // Because the list now has entries (when any were given), the tree and the work
                // pane are cleared.
                this.applyOriginalDocumentSelection();
            }

            /// <summary>
            /// RangeStartの位置を更新
            /// </summary>
            /// <param name="i_rangeStartItem">RangeStart情報</param>
            internal void UpdateRangeStartItem(CDtItemTypeIndexPair i_rangeStartItem)
            {
                //// 範囲選択の開始地点を更新
                this.m_data.DocumentTreeRangeStartItem = i_rangeStartItem;

                //// 情報の再反映
                this.applyDocumentTreeSelection();
            }
            
            /// <summary>
            /// 章のRangeStart位置に属するページの位置を返す
            /// </summary>
            /// <param name="i_chapterIndex">章インデックス</param>
            internal int GetRangeStartPageIndex(int i_chapterIndex)
            {
                // 章の最初のページ
                return this.m_cacheDataManager.GetFirstPageIndexInChapter(i_chapterIndex);
            }
            #endregion

            #region プライベートメソッド
            /// <summary>
            /// ドキュメントツリー選択状態を反映させる
            /// </summary>
            private void applyDocumentTreeSelection()
            {
                // 前回の反映後の状態
                this.unSelectTargetAll(DtSelectionTargets.WorkPane);

                // Original documents are cleared only when the tree holds a Document, Chapter or
                // Page selection.
                bool canUnSelectOriginalDocument = false;
                
                // 選択されているドキュメントツリーのアイテム種類ごとに処理が異なるためswitch文で分岐させる
                switch (this.m_data.DocumentTreeItemType)
                {
                    case DtItemType.Document:
                        canUnSelectOriginalDocument = true;

                        // Every page of the document is selected.
                        this.selectWorkPaneAll();
                        
                        break;

                    case DtItemType.Chapter:
                        canUnSelectOriginalDocument = true;
                        
                        // ドキュメントツリーで選択されて章のページをワークペーンで選択状態にする
                        foreach (int chapterIndex in this.m_data.DocumentTreeIndexes)
                        {
                            // Each selected chapter adds its pages from the cache, without a
                            // duplicate check.
                            selectWorkPane(this.m_cacheDataManager.GetPageIndexListInChapter(chapterIndex), true, this.m_data);
                        }

                        break;

                    case DtItemType.Page:
                        canUnSelectOriginalDocument = true;

                        // ドキュメントツリーで選択されているページをワークペーンで選択状態にする
                        selectWorkPane(this.m_data.DocumentTreeIndexes, true, this.m_data);

                        break;

                    default:
                        // With nothing selected in the tree, the work pane stays empty and
                        // original documents are kept.
                        canUnSelectOriginalDocument = false;
                        break;
                }

                // 範囲選択の開始地点の反映
                this.m_data.WorkPaneRangeStartIndex = this.findWorkPaneRangeStartIndex();

                // The tree and original documents cannot both hold a selection, so a tree
                // selection clears the original document selection.
                if (canUnSelectOriginalDocument)
                {
                    // 元原稿の選択範囲を解除
                    this.unSelectTargetAll(DtSelectionTargets.OriginalDocument);
                }                
            }

            /// <summary>
            /// ワークペーン選択状態を反映させる
            /// </summary>
            private void applyWorkPaneSelection()
            {
                //// 前回の反映後の状態
                this.unSelectTargetAll(DtSelectionTargets.DocumentTree);

                // Original documents are cleared only when the work pane holds at least one page.
                bool canUnSelectOriginalDocument = false;

                if (0 < this.m_data.WorkPaneIndexes.Count)
                {
                    canUnSelectOriginalDocument = true;
                    
                    // All work pane pages become a Page tree selection, added in their work pane
                    // order.
                    selectDocumentTree(DtItemType.Page, this.m_data.WorkPaneIndexes, true);
                }
                
                // 範囲選択の開始地点の反映
                if (this.m_data.WorkPaneRangeStartIndex.HasValue)
                {
                    // The work pane anchor becomes a page anchor in the tree. If the work pane has
                    // no anchor, the tree anchor stays null from the clear above.
                    this.m_data.DocumentTreeRangeStartItem = new CDtItemTypeIndexPair(DtItemType.Page, this.m_data.WorkPaneRangeStartIndex.Value);
                }

                if (canUnSelectOriginalDocument)
                {
                    // 元原稿の選択範囲を解除
                    this.unSelectTargetAll(DtSelectionTargets.OriginalDocument);
                }
            }

            /// <summary>
            /// 元原稿データの選択状態を反映させる
            /// </summary>
            private void applyOriginalDocumentSelection()
            {
                // Only a non-empty original document selection clears the tree and the work pane.
                if (0 < this.m_data.OriginalDocumentIndexes.Count)
                {
                    // ドキュメントツリー,ワークペーンの選択範囲を解除
                    this.unSelectTargetAll(DtSelectionTargets.DocumentTree | DtSelectionTargets.WorkPane);
                }
            }

            /// <summary>
            /// ワークペーンでRangeStartとなるページを返す
            /// </summary>
            private int? findWorkPaneRangeStartIndex()
            {
                // Stays null when the tree has no anchor or its type is None.
                int? rangeStartWorkPaneIndex = null;

                if (this.m_data.DocumentTreeRangeStartItem != null)
                {
                    switch (this.m_data.DocumentTreeRangeStartItem.ItemType)
                    {
                        case DtItemType.Document:
                            // A Document anchor points at page 0, but only if the document has
                            // pages.
                            int pageCount = this.m_cacheDataManager.GetPageCount();
                            if (0 < pageCount)
                            {
                                rangeStartWorkPaneIndex = 0;
                            }
                            break;
                            
                        case DtItemType.Chapter:
                            // A Chapter anchor points at that chapter's first page.
                            int chapterIndex = this.m_data.DocumentTreeRangeStartItem.Index;

                            int currentRenageStartPageIndex = this.GetRangeStartPageIndex(chapterIndex);

                            // A negative first page means the chapter has no page, so a fallback
                            // is needed.
                            if (0 <= currentRenageStartPageIndex)
                            {
                                rangeStartWorkPaneIndex = currentRenageStartPageIndex;
                                break;
                            }

                            // The fallback applies only while the tree holds chapters.
                            if (!this.m_data.DocumentTreeItemType.Equals(DtItemType.Chapter))
                            {
                                break;
                            }
                            
                            // Uses the first page of the first selected chapter, in list order,
                            // that has one. If none has a page, the anchor stays null.
                            for (int possibleChapterForStartIndex = 0; possibleChapterForStartIndex < this.m_data.DocumentTreeIndexes.Count; possibleChapterForStartIndex++)
                            {
                                int possibleChapterIndex = this.m_cacheDataManager.GetFirstPageIndexInChapter(this.m_data.DocumentTreeIndexes[possibleChapterForStartIndex]);
                                if (0 <= possibleChapterIndex)
                                {
                                    rangeStartWorkPaneIndex = possibleChapterIndex;
                                    break;
                                }
                            }
                            
                            break;

                        case DtItemType.Page:
                            // A Page anchor maps directly onto the same work pane index.
                            rangeStartWorkPaneIndex = this.m_data.DocumentTreeRangeStartItem.Index;
                            break;
                    }
                }

                return rangeStartWorkPaneIndex;
            }

            /// <summary>
            /// ドキュメントツリーで、修飾キー処理なしで選択された際の動作
            /// </summary>
            /// <param name="i_itemType">選択アイテムの種類</param>
            /// <param name="i_targetIndex">対象のindex</param>
            private CDtItemTypeIndexPair changeSelectionWithoutModifierKeys(DtItemType i_itemType, int i_targetIndex)
            {
                // 前の情報を削除してドキュメントツリーに選択する
                this.unSelectTargetAll(DtSelectionTargets.DocumentTree);
                // Any earlier tree selection is dropped, and only the clicked item stays selected.
                this.selectDocumentTree(i_itemType, i_targetIndex);

                // The clicked item becomes the new anchor, even when its type is None and nothing
                // was selected.
                CDtItemTypeIndexPair rangeStartIndex = new CDtItemTypeIndexPair(i_itemType, i_targetIndex);

                return rangeStartIndex;
            }

            /// <summary>
            /// ドキュメントツリーで、Ctrlキー処理で選択された際の動作
            /// </summary>
            /// <param name="i_itemType">選択アイテムの種類</param>
            /// <param name="i_targetIndex">対象のindex</param>
            private CDtItemTypeIndexPair changeSelectionWithCtrlKey(DtItemType i_itemType, int i_targetIndex)
            {
                // If the click is not applied, the existing anchor is kept, as a copy.
                CDtItemTypeIndexPair rangeStartIndex = CDtItemTypeIndexPair.Copy(this.m_data.DocumentTreeRangeStartItem);

                // Toggling is allowed only within the currently selected type, or when nothing is
                // selected.
                if (this.isSelectableType(i_itemType))
                {
                    if (this.m_data.DocumentTreeIndexes.Contains(i_targetIndex))
                    {
                        // Removing the last index resets the tree type to None.
                        this.unSelectDocumentTree(i_itemType, i_targetIndex);
                    }
                    else
                    {
                        this.selectDocumentTree(i_itemType, i_targetIndex);
                    }

                    // The clicked item becomes the anchor, whether it was just selected or
                    // deselected.
                    rangeStartIndex = new CDtItemTypeIndexPair(i_itemType, i_targetIndex);
                }

                return rangeStartIndex;
            }

            /// <summary>
            /// ドキュメントツリーで、Shiftキー処理で選択された際の動作
            /// </summary>
            /// <param name="i_itemType">選択アイテムの種類</param>
            /// <param name="i_targetIndex">対象のindex</param>
            /// <param name="i_canSelectWithoutRangeStartIndex">RangeStartが無い場合に、選択可能かどうか</param>
            private CDtItemTypeIndexPair changeSelectionWithShiftKey(DtItemType i_itemType, int i_targetIndex, bool i_canSelectWithoutRangeStartIndex)
            {
                // Returns a copy of the current anchor whenever no range is applied.
                CDtItemTypeIndexPair rangeStartIndex = CDtItemTypeIndexPair.Copy(this.m_data.DocumentTreeRangeStartItem);

                if (this.m_data.DocumentTreeRangeStartItem != null)
                {
                    if (this.isSelectableType(i_itemType))
                    {
                        // Keeps only the range from the anchor to the target, and the anchor
                        // itself stays the same.
                        rangeStartIndex = this.selectDocumentTreeRange(i_itemType, i_targetIndex, true);
                    }
                }
                else
                {
                    // Without an anchor, only callers that allow it select the target on its own.
                    if (i_canSelectWithoutRangeStartIndex)
                    {
                        // Shiftキー押下だが、RangeStartが存在しないので、単純に選択する
                        this.unSelectTargetAll(DtSelectionTargets.DocumentTree);
                        this.selectDocumentTree(i_itemType, i_targetIndex);
                        rangeStartIndex = new CDtItemTypeIndexPair(i_itemType, i_targetIndex);
                    }
                }

                return rangeStartIndex;
            }

            /// <summary>
            /// ドキュメントツリーで、ShiftキーとCtrlキーの同時押下処理で選択された際の動作
            /// </summary>
            /// <param name="i_itemType">選択アイテムの種類</param>
            /// <param name="i_targetIndex">対象のindex</param>
            private CDtItemTypeIndexPair changeSelectionWithShiftAndCtrlKey(DtItemType i_itemType, int i_targetIndex)
            {
                // Like the Shift case, but the range is added to the existing selection instead of
                // replacing it.
                CDtItemTypeIndexPair rangeStartIndex = CDtItemTypeIndexPair.Copy(this.m_data.DocumentTreeRangeStartItem);

                if (this.m_data.DocumentTreeRangeStartItem != null)
                {
                    if (this.isSelectableType(i_itemType))
                    {
                        // Passing false keeps items outside the range selected.
                        rangeStartIndex = this.selectDocumentTreeRange(i_itemType, i_targetIndex, false);
                    }
                }
                else
                {
                    // With no anchor, the click acts like a plain click, whatever the trigger.
                    this.unSelectTargetAll(DtSelectionTargets.DocumentTree);
                    this.selectDocumentTree(i_itemType, i_targetIndex);
                    rangeStartIndex = new CDtItemTypeIndexPair(i_itemType, i_targetIndex);
                }

                return rangeStartIndex;
            }

            /// <summary>
            /// 選択可能なドキュメントツリーアイテムの種類かどうかを調べる
            /// </summary>
            /// <param name="i_itemType">アイテムの種類</param>
            private bool isSelectableType(DtItemType i_itemType)
            {
                // Starts false, so None is never selectable.
                bool result = false;

                if (!i_itemType.Equals(DtItemType.None))
                {
                    if (this.m_data.DocumentTreeItemType.Equals(DtItemType.None))
                    {
                        // An empty tree accepts any concrete type.
                        result = true;
                    }
                    else
                    {
                        // Otherwise the type must match the current type. Example: with chapters
                        // selected, a page is not selectable.
                        result = this.m_data.DocumentTreeItemType.Equals(i_itemType);
                    }
                }

                return result;
            }

            /// <summary>
            /// ワークペーンを対象に選択（ページ単位）
            /// </summary>
            /// <param name="i_targetIndex">対象の位置</param>
            /// <param name="io_selectedData">選択情報</param>
            private static void selectWorkPane(int i_targetIndex, CDtSelectedData io_selectedData)
            {
                // Adds the page once, so repeated calls do not create duplicates.
                if (!io_selectedData.WorkPaneIndexes.Contains(i_targetIndex))
                {
                    io_selectedData.WorkPaneIndexes.Add(i_targetIndex);
                }
            }

            /// <summary>
            /// ワークペーンを対象に選択（複数ページ単位）
            /// </summary>
            /// <param name="i_targetIndexes">対象の位置</param>
            /// <param name="i_forced">サイド効果の判定を無視するかどうか</param>
            /// <param name="io_selectedData">選択情報</param>
            private static void selectWorkPane(IEnumerable<int> i_targetIndexes, bool i_forced, CDtSelectedData io_selectedData)
            {
                // The forced path skips the duplicate check. Callers use it when they have cleared
                // the list first or build it from distinct data.
                if (!i_forced)
                {
                    foreach (int pageIndex in i_targetIndexes)
                    {
                        selectWorkPane(pageIndex, io_selectedData);
                    }
                }
                else
                {
                    io_selectedData.WorkPaneIndexes.AddRange(i_targetIndexes);
                }
            }

            /// <summary>
            /// ドキュメントでに指定した範囲を選択する
            /// </summary>
            /// <param name="i_itemType">アイテムの種類</param>
            /// <param name="i_targetIndex">対象のindex</param>
            /// <param name="i_isUnSelectOutsideRange">最初の指定位置から指定対象地点までに含まない物は非選択にするか</param>
            private CDtItemTypeIndexPair selectDocumentTreeRange(DtItemType i_itemType, int i_targetIndex, bool i_isUnSelectOutsideRange)
            {
                // The anchor is not moved by a range selection, so the copy is returned unchanged.
                CDtItemTypeIndexPair rangeStartIndex = CDtItemTypeIndexPair.Copy(this.m_data.DocumentTreeRangeStartItem);

                if (this.m_data.DocumentTreeRangeStartItem != null)
                {
                    // The range is applied only when the anchor has the same type as the clicked
                    // item.
                    if (this.m_data.DocumentTreeRangeStartItem.ItemType.Equals(i_itemType))
                    {
                        // 前回選択しているものと同じ場合
                        
                        // Rangeに従って、範囲を計算する
                        var targetIndexes = getRangeIndexes(this.m_data.DocumentTreeRangeStartItem.Index, i_targetIndex, true);

                        // Example: anchor 5 and target 2 give [2,3,4,5]. With
                        // i_isUnSelectOutsideRange set, anything outside that range is cleared
                        // first.
                        if (targetIndexes != null)
                        {
                            if (i_isUnSelectOutsideRange)
                            {
                                //// 前回選択済みのものは選択すべてをクリアする
                                this.unSelectTargetAll(DtSelectionTargets.DocumentTree);
                            }

                            // Rangeの範囲で選択
                            foreach (int index in targetIndexes)
                            {
                                // Selects each index in the range, skipping indexes that are
                                // already selected.
                                this.selectDocumentTree(i_itemType, index);
                            }

                            // Moves the clicked index to the end of the list. Example: [2,3,4,5]
                            // with target 2 becomes [3,4,5,2]. The chapter anchor fallback reads
                            // the list in this order.
                            this.m_data.DocumentTreeIndexes.Remove(i_targetIndex);
                            this.m_data.DocumentTreeIndexes.Add(i_targetIndex);

                        }
                    }
                }

                return rangeStartIndex;
            }

            /// <summary>
            /// ドキュメントツリーを対象に選択（単独）
            /// </summary>
            /// <param name="i_itemType">アイテムの種類</param>
            /// <param name="i_targetIndex">選択するドキュメントツリーアイテムのindex</param>
            private void selectDocumentTree(DtItemType i_itemType, int i_targetIndex)
            {
                // None items are never stored in the tree.
                if (i_itemType.Equals(DtItemType.None))
                {
                    return;
                }

                if (!this.m_data.DocumentTreeIndexes.Contains(i_targetIndex))
                {
                    // The type is updated only when a new index is added, so adding an existing
                    // index leaves the type as it is.
                    this.m_data.DocumentTreeIndexes.Add(i_targetIndex);
                    this.m_data.DocumentTreeItemType = i_itemType;
                }
            }

            /// <summary>
            /// ドキュメントツリーを対象に選択（複数）
            /// </summary>
            /// <param name="i_itemType">アイテムの種類</param>
            /// <param name="i_targetIndexes">選択するドキュメントツリーアイテムのindexリスト</param>
            /// <param name="i_forced">サイド効果の判定を無視するかどうか</param>
            private void selectDocumentTree(DtItemType i_itemType, IEnumerable<int> i_targetIndexes, bool i_forced)
            {
                // A None type adds nothing, even on the forced path.
                if (i_itemType.Equals(DtItemType.None))
                {
                    return;
                }

                if (!i_forced)
                {
                    foreach (int targetIndex in i_targetIndexes)
                    {
                        this.selectDocumentTree(i_itemType, targetIndex);
                    }                        
                }
                else
                {
                    // Appends the indexes without a duplicate check and sets the type even if no
                    // index was given.
                    this.m_data.DocumentTreeIndexes.AddRange(i_targetIndexes);
                    this.m_data.DocumentTreeItemType = i_itemType;
                }
            }

            /// <summary>
            /// 選択したドキュメント要素を非選択にする
            /// </summary>
            /// <param name="i_itemType">アイテムの種類</param>
            /// <param name="i_targetIndex">非選択とする要素のindex</param>
            private void unSelectDocumentTree(DtItemType i_itemType, int i_targetIndex)
            {
                // A type mismatch leaves the selection unchanged.
                if (!i_itemType.Equals(this.m_data.DocumentTreeItemType))
                {
                    // 前回選択とアイテムタイプが違う場合、処理なし
                    return;
                }

                // Removes the index, if present. An empty list resets the type to None, which then
                // allows any type again.
                this.m_data.DocumentTreeIndexes.Remove(i_targetIndex);

                if (this.m_data.DocumentTreeIndexes.Count == 0)
                {
                    this.m_data.DocumentTreeItemType = DtItemType.None;
                }
            }

            /// <summary>
            /// 選択したワークペーンの要素を非選択にする
            /// </summary>
            /// <param name="i_targetIndexes">非選択とするワークペーンの要素のindexリスト</param>
            private void unSelectWorkPane(IEnumerable<int> i_targetIndexes)
            {
                // Removes each given page, if present. The anchor is not touched here.
                foreach (int pageIndex in i_targetIndexes)
                {
                    this.m_data.WorkPaneIndexes.Remove(pageIndex);
                }
            }

            /// <summary>
            /// ワークペーンを選択
            /// </summary>
            private void selectWorkPaneAll()
            {
                // Clears the work pane and its anchor before filling it.
                this.unSelectTargetAll(DtSelectionTargets.WorkPane);

                // 全ページを選択する
                int documentPageCount = this.m_cacheDataManager.GetPageCount();
                
                // Pages 0 to count minus one. A count of 0 selects nothing, and a negative count
                // makes Enumerable.Range throw ArgumentOutOfRangeException.
                selectWorkPane(Enumerable.Range(0, documentPageCount).Select(index => index), true, this.m_data);
            }

            /// <summary>
            /// 指定位置から指定位置までのindexを、要素idに従って、取得する
            /// </summary>
            /// <param name="i_rangeStartIndex">指定開始位置のindex</param>
            /// <param name="i_rangeEndIndex">指定最終位置のindex</param>
            /// <param name="i_forcedAscendingOrder">index配列が降順になった場合に、昇順で取得するかどうか</param>
            private static IList<int> getRangeIndexes(int i_rangeStartIndex, int i_rangeEndIndex, bool i_forcedAscendingOrder)
            {
                // Builds the inclusive range between the two indexes. Both ends are always
                // included.
                List<int> resultIndexes = new List<int>();

                int rangeIndex = i_rangeStartIndex;
                int endIndex = i_rangeEndIndex;
                bool isAscendingOrder = true;
                // Reversed ends are swapped so the loop can count upward.
                if (i_rangeEndIndex < i_rangeStartIndex)
                {
                    rangeIndex = i_rangeEndIndex;
                    endIndex = i_rangeStartIndex;

                    // Unless ascending order is forced, a reversed range is returned in descending
                    // order. Example: 5 and 2 give [5,4,3,2].
                    if (!i_forcedAscendingOrder)
                    {
                        isAscendingOrder = false;
                    }
                }

                // Each index from the lower end to the upper end, so 2 and 5 give [2,3,4,5].
                for (int rangeIndexForResult = rangeIndex; rangeIndexForResult <= endIndex; rangeIndexForResult++)
                {
                    resultIndexes.Add(rangeIndexForResult);
                }

                if (!isAscendingOrder)
                {
                    resultIndexes.Reverse();
                }

                return resultIndexes;
            }

            /// <summary>
            /// 選択をすべて解除します。
            /// </summary>
            /// <param name="i_targets">解除の対象</param>
            private void unSelectTargetAll(DtSelectionTargets i_targets)
            {
                // Clears the tree type, its indexes and its anchor together, so no stale anchor
                // remains.
                if (i_targets.HasFlag(DtSelectionTargets.DocumentTree))
                {
                    this.m_data.DocumentTreeItemType = DtItemType.None;
                    this.m_data.DocumentTreeIndexes.Clear();

                    this.m_data.DocumentTreeRangeStartItem = null;
                }

                // Original documents have no anchor to reset.
                if (i_targets.HasFlag(DtSelectionTargets.OriginalDocument))
                {
                    this.m_data.OriginalDocumentIndexes.Clear();
                }
                
                // Clears the work pane pages together with their anchor.
                if (i_targets.HasFlag(DtSelectionTargets.WorkPane))
                {
                    this.m_data.WorkPaneIndexes.Clear();
                    this.m_data.WorkPaneRangeStartIndex = null;
                }
            }
            #endregion
        }
        #endregion


    }
}
