/*
 * Event data for a document tree selection change, made up of a trigger plus three independent
 * sets of added and removed indexes: for the tree, for the original document list and for the work
 * pane. The tree set also records the item type before and after the change, and it reports
 * whether the type differs. The outer constructor assigns nothing, so Trigger has its enum default
 * and the three change-data properties stay null until a caller sets them. Consumers must
 * therefore null-check each set. The nested classes copy the lists they receive, and their lists
 * are never null after construction.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// ドキュメントツリーの選択変更イベントクラス（非許可操作による抑止に使用）
    /// </summary>
    /// <remarks>
    /// 継承物の参照不整合を解消する為に args はプロパティで定義しています。
    /// </remarks>
    internal class CDtSelectionChangedEventArgs : EventArgs
    {
        // ネストするクラス -----------------------------------------------------------------------

        /// <summary>
        /// ドキュメントツリーの変更インデックス格納クラス
        /// </summary>
        internal class CDtChangedIndexes
        {
            /// <summary>
            /// 追加されたインデックスリスト
            /// </summary>
            internal List<int> AddedIndexes { get; private set; }

            /// <summary>
            /// 削除されたインデックスリスト
            /// </summary>
            internal List<int> RemovedIndexes { get; private set; }

            /// <summary>
            /// <see cref="CDtChangedIndexes"/> クラスのインスタンスを初期化します。
            /// </summary>
            internal CDtChangedIndexes()
                : this(null, null)
            {
            }

            /// <summary>
            /// <see cref="CDtChangedIndexes"/> クラスのインスタンスを初期化します。
            /// </summary>
            /// <param name="i_addedIndexes">追加位置リスト（nullでも可）</param>
            /// <param name="i_removedIndexes">削除位置リスト（nullでも可）</param>
            internal CDtChangedIndexes(IList<int> i_addedIndexes, IList<int> i_removedIndexes)
            {
                // The list is copied, so later edits to the caller's list do not reach this
                // object. A null argument gives an empty list. Because the setter is private,
                // AddedIndexes and RemovedIndexes are never null.
                if (i_addedIndexes != null)
                {
                    this.AddedIndexes = new List<int>(i_addedIndexes);
                }
                else
                {
                    this.AddedIndexes = new List<int>();
                }

                if (i_removedIndexes != null)
                {
                    this.RemovedIndexes = new List<int>(i_removedIndexes);
                }
                else
                {
                    this.RemovedIndexes = new List<int>();
                }
            }

            public override string ToString()
            {
                StringBuilder d__ = new StringBuilder();
                d__.Append("AddedIndexes: ").Append(this.AddedIndexes.ToString());
                d__.Append(" RemovedIndexes: ").Append(this.RemovedIndexes.ToString());
                return d__.ToString();
            }
        }

        /// <summary>
        /// ドキュメントツリー用の変更インデックス格納クラス
        /// </summary>
        internal class CDtDocumentTreeChangedData : CDtChangedIndexes
        {
            /// <summary>
            /// 追加・削除処理後の新アイテムの種類
            /// </summary>
            internal DtItemType NewItemType { get; set; }

            /// <summary>
            /// 追加・削除処理前の旧アイテムの種類
            /// </summary>
            internal DtItemType OldItemType { get; set; }

            /// <summary>
            /// アイテムの種類が変わったかの状態
            /// </summary>
            internal Boolean IsItemTypeChanged
            {
                // CDtDocumentTreeChangedData declares no constructor, so it uses the implicit
                // parameterless one. That runs CDtChangedIndexes(null, null) and starts it with
                // empty added and removed lists.
                get
                {
                    // Enum Equals compares values. For example, OldItemType Chapter and
                    // NewItemType Page give true, while equal types give false.
                    return (false == this.NewItemType.Equals(this.OldItemType));
                }
            }

            /// <summary>
            /// This override does not call the base ToString, so the added and removed lists are
            /// left out of the text.
            /// </summary>
            public override string ToString()
            {
                StringBuilder d__ = new StringBuilder();
                d__.Append("NewItemType: ").Append(this.NewItemType.ToString());
                d__.Append(" OldItemType: ").Append(this.OldItemType.ToString());
                d__.Append(" IsItemTypeChanged: ").Append(this.IsItemTypeChanged.ToString());
                return d__.ToString();
            }
        }

        // プロパティ -----------------------------------------------------------------------------

        /// <summary>
        /// このイベントを発生させた外部的なきっかけ（内部的なきっかけは除く）
        /// </summary>
        internal DtSelectionTrigger Trigger { get; set; }

        /// <summary>
        /// ドキュメントツリーの変更データ
        /// </summary>
        internal CDtDocumentTreeChangedData DocumentTreeChangedData { get; set; }

        /// <summary>
        /// キャッシュ内オリジナルドキュメントリストの変更データ
        /// </summary>
        internal CDtChangedIndexes OriginalDocumentListChangedData { get; set; }

        /// <summary>
        /// 作業域の変更データ
        /// </summary>
        internal CDtChangedIndexes WorkPaneChangedData { get; set; }

        // コンストラクタ -------------------------------------------------------------------------

        /// <summary>
        /// <see cref="CDtSelectionChangedEventArgs"/> クラスのインスタンスを初期化します。
        /// </summary>
        public CDtSelectionChangedEventArgs()
        {
        }

        // メソッド -------------------------------------------------------------------------------

        public override string ToString()
        {
            // Only the type name is printed; Trigger and the three change-data sets are not
            // included.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
