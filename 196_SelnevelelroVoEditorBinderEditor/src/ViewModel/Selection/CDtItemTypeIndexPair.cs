/*
 * Holds one document tree item type paired with one index, as a mutable value. The parameterless
 * constructor gives DtItemType.None with index -1, the two-argument constructor sets both, and the
 * copy constructor takes both values from another pair. Copy wraps the copy constructor but
 * returns null for a null source. Each constructor brackets its work with start and end log calls,
 * and the end call sits in a finally so it is written even when the body throws.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    using System;
    using System.Text;

    /// <summary>
    /// ドキュメントツリーのアイテム種類とインデックスの対（1対1）
    /// </summary>
    internal class CDtItemTypeIndexPair
    {
        // ログクラス名
        private const string LOG_CLASS_NAME = "CDtItemTypeIndexPair";

        // プロパティ -----------------------------------------------------------------------------

        /// <summary>
        /// アイテムの種類
        /// </summary>
        internal DtItemType ItemType { get; set; }

        /// <summary>
        /// インデックス
        /// </summary>
        internal int Index { get; set; }

        // コンストラクタ -------------------------------------------------------------------------

        /// <summary>
        /// <see cref="CDtItemTypeIndexPair"/> クラスのインスタンスを初期化します。
        /// </summary>
        internal CDtItemTypeIndexPair()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "コンストラクタ", null);

                this.ItemType = DtItemType.None;
                // -1 marks "no index" and goes together with DtItemType.None, so a default pair
                // points at no item.
                this.Index = -1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "コンストラクタ", null);
            }
        }

        /// <summary>
        /// <see cref="CDtItemTypeIndexPair"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_itemType">アイテムの種類</param>
        /// <param name="i_index">インデックス</param>
        internal CDtItemTypeIndexPair(DtItemType i_itemType, int i_index)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "コンストラクタ", null);

                this.ItemType = i_itemType;
                this.Index = i_index;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "コンストラクタ", null);
            }
        }

        /// <summary>
        /// <see cref="CDtItemTypeIndexPair"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_originalData">コピー元データ</param>
        internal CDtItemTypeIndexPair(CDtItemTypeIndexPair i_originalData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "コンストラクタ", null);

                // A null i_originalData throws NullReferenceException here; the finally still
                // writes the end log. Use Copy when the source may be null.
                this.ItemType = i_originalData.ItemType;
                this.Index = i_originalData.Index;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "コンストラクタ", null);
            }
        }

        // メソッド -------------------------------------------------------------------------------

        public override string ToString()
        {
            StringBuilder d__ = new StringBuilder();
            // The class derives directly from object, so base.ToString() yields the full type
            // name, e.g. "Base: ...CDtItemTypeIndexPair ItemType: None Index: -1" for a default
            // pair.
            d__.Append("Base: ").Append(base.ToString());
            d__.Append(" ItemType: ").Append(this.ItemType);
            d__.Append(" Index: ").Append(this.Index);
            return d__.ToString();
        }

        /// <summary>
        /// コピー元データからデータのコピーを作成し、新しくコピーされたオブジェクトを返します。
        /// </summary>
        /// <param name="i_souce">コピー元データ</param>
        /// <returns>コピーした<see cref="CDtItemTypeIndexPair"/> クラスのインスタンス</returns>
        internal static CDtItemTypeIndexPair Copy(CDtItemTypeIndexPair i_souce)
        {
            CDtItemTypeIndexPair r__ = null;

            // A null source gives a null result instead of an exception, so callers must
            // null-check the returned pair.
            if (i_souce != null)
            {
                r__ = new CDtItemTypeIndexPair(i_souce);
            }

            return r__;
        }
    }
}
