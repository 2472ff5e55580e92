/*
 * Describes one partial update of the document item tree. It records which item type is affected,
 * what kind of data changed, whether the whole target or only listed indices are updated, and
 * whether child items must be refreshed too. The whole-target constructor and the per-index
 * constructor decide the shape of the instruction. The private parameterless constructor keeps
 * outside code from creating an instance without these values. Every property has a private setter
 * and is assigned only in a constructor, so an instance does not change after it is built.
 */
using System.Collections.Generic;
using System.Text;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// ドキュメントアイテムツリーの部分更新指示データ
    /// </summary>
    class CDtDocumentTreeUpdateTarget
    {
        /// <summary>
        /// 更新指示対象
        /// </summary>
        internal DtItemType Target
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新指示データ
        /// </summary>
        internal DtDocumentTreeUpdateDataKind DataKind
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新指示対象自体の全体更新指示
        /// </summary>
        internal bool IsUpdateTargetAll
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新指示対象番号リスト
        /// </summary>
        internal IList<int> IndexList
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新指示対象の子要素を更新するか
        /// </summary>
        internal bool IsChildrenUpdateNecessary
        {
            get;
            private set;
        }

        /// <summary>
        /// デフォルトコンストラクタ（使用不可）
        /// </summary>
        private CDtDocumentTreeUpdateTarget()
        {
        }

        /// <summary>
        /// 更新指示対象自体の更新指示のときのコンストラクタ
        /// </summary>
        /// <param name="i_target">更新指示対象自体の更新指示</param>
        /// <param name="i_dataKind">更新指示データ</param>
        /// <param name="i_isUpdateTargetAll">更新指示対象自体の全体更新指示</param>
        /// <param name="i_isChildrenUpdateNecessary">子要素を更新するか</param>
        internal CDtDocumentTreeUpdateTarget(DtItemType i_target,
            DtDocumentTreeUpdateDataKind i_dataKind, bool i_isUpdateTargetAll,
            bool i_isChildrenUpdateNecessary)
        {
            // In the whole-target form the index list is always empty, while IsUpdateTargetAll
            // comes from the argument, so it can also be false with no indices.
            this.Target = i_target;
            this.DataKind = i_dataKind;
            this.IsUpdateTargetAll = i_isUpdateTargetAll;
            // A new empty list is created, so IndexList is never null in this form.
            this.IndexList = new List<int>();
            this.IsChildrenUpdateNecessary = i_isChildrenUpdateNecessary;
        }

        /// <summary>
        /// 更新指示対象要素単位の更新指示のときのコンストラクタ
        /// </summary>
        /// <param name="i_target">更新指示対象自体の更新指示</param>
        /// <param name="i_dataKind">更新指示データ</param>
        /// <param name="i_indexList">更新指示対象番号リスト</param>
        /// <param name="i_isChildrenUpdateNecessary">子要素を更新するか</param>
        internal CDtDocumentTreeUpdateTarget(DtItemType i_target,
            DtDocumentTreeUpdateDataKind i_dataKind, IList<int> i_indexList,
            bool i_isChildrenUpdateNecessary)
        {
            this.Target = i_target;
            this.DataKind = i_dataKind;
            // The per-index form always sets IsUpdateTargetAll to false, so only the indices in
            // i_indexList are meant.
            this.IsUpdateTargetAll = false;
            // The caller's list is kept by reference rather than copied, so later changes by the
            // caller are seen here.
            this.IndexList = i_indexList;
            this.IsChildrenUpdateNecessary = i_isChildrenUpdateNecessary;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Lists every property; IndexList is appended through its own ToString, not item by
            // item.
            StringBuilder temporary = new StringBuilder();
            temporary.Append("Base: ").Append(base.ToString());
            temporary.Append(" Target: ").Append(this.Target);
            temporary.Append(" DataKind: ").Append(this.DataKind);
            temporary.Append(" IndexList: ").Append(this.IndexList);
            temporary.Append(" IsUpdateTargetAll: ").Append(this.IsUpdateTargetAll);
            temporary.Append(" IsChildrenUpdateNecessary: ")
                .Append(this.IsChildrenUpdateNecessary);

            return temporary.ToString();
        }
    }
}
