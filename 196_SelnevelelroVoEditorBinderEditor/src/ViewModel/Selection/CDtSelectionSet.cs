namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;


    /// <summary>
    /// 선택한 항목을 대표 알고리즘에 전달하기 위한 데이터 구조체.
    /// </summary>
    internal class CDtSelectionSet
    {
        /// <summary>
        /// 로그 Class 명.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSelectionSet";

        /// <summary>
        /// DtSelectionSet 객체를 초기화한다.
        /// 기본 Constructor는 사용하지 못하도록 접근 지정자를 private로 설정.
        /// </summary>
        private CDtSelectionSet()
        {
        }

        /// <summary>
        /// DtSelectionSet class의 객체를 초기화한다.
        /// </summary>
        /// <param name="i_itemType">선택 항목의 DtItem Type 집합.</param>
        /// <param name="i_indexes">선택한 항목 Index 집합.</param>
        /// <param name="i_rangeStartItem">Range 선택 시작 대표 항목.</param>
        internal CDtSelectionSet(DtItemType i_itemType, IList<int> i_indexes, CDtItemTypeIndexPair i_rangeStartItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSelectionSet.CDtSelectionSet", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_itemType, i_indexes, i_rangeStartItem);
                this.ItemType = i_itemType;
                // The wrapper keeps the caller's list rather than copying it, so later changes to
                // i_indexes still show through Indexes. A null list throws ArgumentNullException
                // here, and the selection is never created.
                this.Indexes = new ReadOnlyCollection<int>(i_indexes);
                this.RangeStartItem = i_rangeStartItem;
            }
            finally
            {
                // Kept in finally so every start entry gets a matching end entry, even when
                // wrapping the index list throws.
                CDtDefines.Logger.LogFunctionEnd("CDtSelectionSet.CDtSelectionSet");
            }
        }

        /// <summary>
        /// 선택한 항목의 Item Type을 읽어온다.
        /// </summary>
        internal DtItemType ItemType
        {
            get;
            // Set only in the constructor, so a selection set keeps the same item type, index list
            // and range start for its whole life.
            private set;
        }

        /// <summary>
        /// 선택한 항목의 Index를 읽어온다.
        /// </summary>
        internal IList<int> Indexes
        {
            get;
            private set;
        }

        /// <summary>
        /// Range 선택 시작 대표 항목을 읽어온다.
        /// </summary>
        internal CDtItemTypeIndexPair RangeStartItem
        {
            get;
            private set;
        }

        /// <summary>
        /// 디버그를 위한 상태 문자열을 반환합니다.
        /// </summary>
        /// <returns>상태 문자열</returns>
        public override string ToString()
        {
            System.Text.StringBuilder stateStr = new System.Text.StringBuilder();
            stateStr.Append("Base: ").Append(base.ToString());
            stateStr.Append(" ItemType: ").Append(this.ItemType);
            stateStr.Append(" Indexes: ").Append(this.Indexes);
            stateStr.Append(" RangeStartItem: ").Append(this.RangeStartItem);
            return stateStr.ToString();
        }
    }
}
