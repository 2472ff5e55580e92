using System.Collections.Generic;
using System.Windows.Input;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    /// <summary>各アイテムの選択編集インターフェース</summary>
    internal interface IDtSelectionEditor
    {
        /// <summary>単体の選択状況更新</summary>
        void ChangeSelection(DtItemType i_itemType, int i_targetIndex, ModifierKeys i_modifierKeys, DtSelectionTrigger i_trigger);

        /// <summary>複合の選択状況更新</summary>
        void ChangeSelection(
            CDtSelectionCompositionSet i_previousSelectionSet, CDtBinderCacheDataManager i_cacheDataManager,
            DtBinderEditCommandKind i_editCommandKind, CDtChangeEventArgs i_changeEventArgs);

        /// <summary>選択状況の更新</summary>
        bool ChangeSelectionByUndoRedoResult(CDtBinderCacheDataManager i_cacheDataManager, DtBinderEditCommandKind i_undoRedoCommandKind, CDtChangeEventArgs i_undoRedoChangeEventArgs);

        /// <summary>選択状況が未変更の場合の処理</summary>
        void NotifyUnchanged(DtSelectionTrigger i_trigger);

        /// <summary>ドキュメント全体選択を行う</summary>
        void SelectDocument(DtSelectionTrigger i_trigger, bool i_isUserOperation);

        /// <summary>章単位選択を行う</summary>
        void SelectChapters(IList<int> i_chapterIndexes, int? i_rangeStartIndex, DtSelectionTrigger i_trigger, bool i_isUserOperation);

        /// <summary>印刷頁アイテム群単位選択を行う</summary>
        void SelectPages(IList<int> i_pageIndexes, int? i_rangeStartIndex, DtSelectionTrigger i_trigger, bool i_isUserOperation);

        /// <summary>WorkPaneの選択解除</summary>
        void UnSelectWorkPaneAll(DtSelectionTrigger i_trigger, bool i_isUserOperation);

        /// <summary>WorkPaneからの選択呼び出し</summary>
        void SelectWorkPane(IList<int> i_pageIndexes, ModifierKeys i_modifierKeys, bool i_isUserOperation);

        /// <summary>OriginalDocument単位選択を行う</summary>
        void SelectOriginalDocument(IList<int> i_indexes, DtSelectionTrigger i_trigger);

        /// <summary>OriginalDocument全アイテムの選択解除</summary>
        void UnSelectOriginalDocumentAll(DtSelectionTrigger i_trigger);
    }
}
