/*
 * Holds a document number and a page index, both non-negative when constructed, and gives the pair
 * value equality, a hash and an ordering. Compare is the single ordering rule: page index first,
 * then document number, with nulls placed after non-null pairs. CompareTo and the < and >
 * operators all call it. Equals compares both values, but == and != compare references only, so
 * two separate pairs holding the same numbers are Equals and yet not ==. Clone builds a new pair
 * through the constructor, so the undo commands can shift a copy's index without touching the
 * original.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF
{
    /// <summary>
    /// 番号と位置のクラス
    /// </summary>
    internal class CDtNumberIndexPair : System.IComparable<CDtNumberIndexPair>
    {
        #region プロパティ
        /// <summary>
        /// 文書番号を取得および設定する
        /// </summary>
        public int DocumentNumber { get; set; }

        /// <summary>
        /// ページインデックスを取得および設定する
        /// </summary>
        public int PageIndex { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_deletePageNumber">文書番号</param>
        /// <param name="i_deletePageIndex">ページインデックス</param>
        public CDtNumberIndexPair(int i_deletePageNumber, int i_deletePageIndex)
        {
            // Zero is accepted for both values and only negative ones are rejected. The properties
            // have public setters with no such check, so values assigned later are not validated.
            if (0 > i_deletePageNumber)
            {
                throw new ArgumentException("i_deletePageNumberの負の値です", "i_deletePageNumber");
            }
            if (0 > i_deletePageIndex)
            {
                throw new ArgumentException("i_deletePageIndexの負の値です", "i_deletePageIndex");
            }

            DocumentNumber = i_deletePageNumber;
            PageIndex = i_deletePageIndex;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 比較メソッド。Listの整列時に使用する。
        /// </summary>
        /// <param name="i_x"></param>
        /// <param name="i_y"></param>
        /// <returns></returns>
        public static int Compare(CDtNumberIndexPair i_x, CDtNumberIndexPair i_y)
        {
            // The ordering key is PageIndex first and DocumentNumber second. (document 5, page 1)
            // sorts before (document 0, page 2), and (document 0, page 2) sorts before (document
            // 1, page 2). The result is always -1, 0 or 1.
            int result = 0;

            // nullでない
            if (null != i_x && null != i_y)
            {
                // ページ番号が小さい？
                if (i_x.PageIndex < i_y.PageIndex)
                {
                    result = -1;
                }
                // ページ番号が大きい？
                else if (i_x.PageIndex > i_y.PageIndex)
                {
                    result = 1;
                }
                // ドキュメント識別番号が小さい？
                else if (i_x.DocumentNumber < i_y.DocumentNumber)
                {
                    result = -1;
                }
                // ドキュメント識別番号が大きい？
                else if (i_x.DocumentNumber > i_y.DocumentNumber)
                {
                    result = 1;
                }
                // ページ番号とドキュメント番号が一致
                else
                {
                    result = 0;
                }
            }
            // どちらもnull
            else if (null == i_x && null == i_y)
            {
                result = 0;
            }
            // 一方がnull
            else
            {
                // With exactly one null argument, the non-null side counts as smaller, so an
                // ascending sort puts nulls last. Compare(pair, null) is -1 and Compare(null,
                // pair) is 1.
                if (null != i_x)
                {
                    result = -1;
                }
                if (null != i_y)
                {
                    result = 1;
                }
            }

            return result;
        }
        #endregion

        #region IComparable<Node> メンバ

        /// <summary>
        /// 比較メソッド。Listの整列時に使用する。
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(CDtNumberIndexPair other)
        {
            // 比較する（静的メソッドで）
            return Compare(this, other);
        }
        #endregion

        #region オーバーライト
        /// <summary>
        /// このインスタンスのハッシュコードを返します。
        /// </summary>
        /// <returns>
        /// このインスタンスのハッシュ コード。
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the two values: pairs that are Equals share both values and so share a hash.
            // Swapped values collide, for example (page 1, document 2) and (page 2, document 1)
            // both give 3.
            return PageIndex.GetHashCode() ^ DocumentNumber.GetHashCode();
        }

        /// <summary>
        /// 指定したオブジェクトがこのインスタンスの値に等しいかどうかを返します。
        /// </summary>
        /// <param name="obj">比較対象。</param>
        /// <returns>
        /// 値が等しい場合は true。それ以外の場合は false。
        /// </returns>
        public override bool Equals(object obj)
        {
            // The as cast turns null or an object of any other type into null, which the typed
            // overload reports as not equal. Because target is typed CDtNumberIndexPair, the call
            // binds to Equals(CDtNumberIndexPair) and not back to this override.
            CDtNumberIndexPair target = obj as CDtNumberIndexPair;
            // 比較する（内部で CDtNumberIndexPair型に変換する）
            return this.Equals(target);
        }

        /// <summary>
        /// 指定した <see cref="CDtNumberIndexPair" /> オブジェクトがこのインスタンスの値に等しいかどうかを返します。
        /// </summary>
        /// <param name="i_numberIndexPair">比較対象。</param>
        /// <returns>
        /// 値が等しい場合は true。それ以外の場合は false。
        /// </returns>
        public virtual bool Equals(CDtNumberIndexPair i_numberIndexPair)
        {
            // Each check runs only while the previous one passed. So a null argument gives false,
            // and true needs both PageIndex and DocumentNumber to match.
            bool result = false;

            // nullでない
            if (null != i_numberIndexPair)
            {
                result = true;
            }

            if (result)
            {
                result = this.PageIndex.Equals(i_numberIndexPair.PageIndex);
            }
            if (result)
            {
                result = this.DocumentNumber.Equals(i_numberIndexPair.DocumentNumber);
            }

            return result;
        }

        /// <summary>
        /// 指定した２つのオブジェクトの参照が同一かどうかを返します。
        /// </summary>
        /// <param name="i_x">比較対象。</param>
        /// <param name="i_y">比較対象。</param>
        /// <returns>
        /// 参照先が等しい場合は true。それ以外の場合は false。
        /// </returns>
        public static bool operator ==(CDtNumberIndexPair i_x, CDtNumberIndexPair i_y)
        {
            // 一応内部的処理で比較する
            return Object.ReferenceEquals(i_x, i_y);
        }

        /// <summary>
        /// 指定した２つのオブジェクトの参照が同一でないかどうかを返します。
        /// </summary>
        /// <param name="i_x">比較対象。</param>
        /// <param name="i_y">比較対象。</param>
        /// <returns>
        /// 参照先が等しい場合は false。それ以外の場合は true。
        /// </returns>
        public static bool operator !=(CDtNumberIndexPair i_x, CDtNumberIndexPair i_y)
        {
            // 上と同じ結果だったら NOT
            return !(i_x == i_y);
        }

        /// <summary>
        /// 指定した１つ目のオブジェクトが２つ目のオブジェクトより前に並べられるかどうかを返します。
        /// </summary>
        /// <param name="i_x">比較対象。</param>
        /// <param name="i_y">比較対象。</param>
        /// <returns>
        /// 前に並べられる場合は true。それ以外の場合は false。
        /// </returns>
        public static bool operator <(CDtNumberIndexPair i_x, CDtNumberIndexPair i_y)
        {
            bool result = false;

            // True only when Compare gives -1, so equal pairs are neither < nor >. With nulls
            // sorted last, pair < null is true and null < pair is false.
            if (Compare(i_x, i_y) < 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 指定した１つ目のオブジェクトが２つ目のオブジェクトより後に並べられるかどうかを返します。
        /// </summary>
        /// <param name="i_x">比較対象。</param>
        /// <param name="i_y">比較対象。</param>
        /// <returns>
        /// 後に並べられる場合は true。それ以外の場合は false。
        /// </returns>
        public static bool operator >(CDtNumberIndexPair i_x, CDtNumberIndexPair i_y)
        {
            bool result = false;

            // Mirror of <: null > pair is true and pair > null is false.
            if (Compare(i_x, i_y) > 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region クラスメソッド
        /// <summary>
        /// 番号と位置のインスタンスを複製する
        /// </summary>
        /// <returns>複製された番号と位置のインスタンス</returns>
        public CDtNumberIndexPair Clone()
        {
            // クローン
            int documentNumber = this.DocumentNumber;
            int pageIndex = this.PageIndex;
            // Rebuilding through the constructor reruns the non-negative check, so cloning a pair
            // whose properties were later set negative throws ArgumentException. The copy is
            // separate, so decrementing its PageIndex, as the undo commands do, leaves the source
            // pair unchanged.
            return new CDtNumberIndexPair(documentNumber, pageIndex);
        }

        #endregion
    }

}
