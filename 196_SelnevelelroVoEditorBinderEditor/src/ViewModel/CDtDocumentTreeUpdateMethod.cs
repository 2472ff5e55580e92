/*
 * Holds one instruction for refreshing the document item tree: either a full update or a list of
 * partial targets. The constructor used decides which, and both properties are set only in the
 * constructors.
 */
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// ドキュメントアイテムツリーの更新指示データ
    /// </summary>
    class CDtDocumentTreeUpdateMethod
    {
        /// <summary>
        /// 更新指示(すべて)
        /// </summary>
        internal bool IsUpdateAll
        {
            get;
            private set;
        }

        /// <summary>
        /// 部分更新指示データ
        /// </summary>
        internal IList<CDtDocumentTreeUpdateTarget> PartialUpdateData
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新指示(すべて)のときのコンストラクタ
        /// </summary>
        internal CDtDocumentTreeUpdateMethod()
        {
            // A full update still gets an empty list, so PartialUpdateData is never null in this
            // case.
            this.IsUpdateAll = true;
            this.PartialUpdateData = new List<CDtDocumentTreeUpdateTarget>();
        }

        /// <summary>
        /// 部分更新のときのコンストラクタ
        /// </summary>
        /// <param name="i_partialUpdateData">部分更新データ</param>
        internal CDtDocumentTreeUpdateMethod(IList<CDtDocumentTreeUpdateTarget> i_partialUpdateData)
        {
            this.IsUpdateAll = false;
            // The caller's list is stored by reference, not copied, so later changes to it show
            // here; null is accepted as given.
            this.PartialUpdateData = i_partialUpdateData;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder temporary = new StringBuilder();
            temporary.Append("Base: ").Append(base.ToString());
            temporary.Append(" IsUpdateAll: ").Append(this.IsUpdateAll);
            // The list is appended through its own ToString, not item by item.
            temporary.Append(" PartialUpdateData: ").Append(this.PartialUpdateData);
            return temporary.ToString();
        }
    }
}
