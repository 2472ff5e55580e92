/*
 * Pairs a page index with its own copy of a page composition, and gives ordering, equality,
 * hashing, cloning and a log string for such pairs. The indexed constructor rejects a negative
 * index and a null composition, and each path that sets the composition stores the object returned
 * by Copy(). Compare orders only by PageIndex, while Equals and GetHashCode also use
 * PageComposition. The public parameterless constructor leaves PageIndex at 0 and PageComposition
 * null, and UpdatePageComposition is then the only member that can fill it. All methods except
 * ToString log start and end through CDtDefines.LOGGER in try/finally.
 */
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    // <summary>
    ///
    /// ページ構成ち
    /// ページ構成が違う場合でも、命袋は新規に作らないようにする
    /// </summary>
    // 命袋
    // A-0002-0001-07416
    // --------
    // CDtIndexChapterPairとかにそろえて、Instanceのクラスは一旦、不変オブジェクトにしておき、
    // 不変オブジェクトだと面倒なクラスについては、Changerクラスを派生させて可変にしている。
    // Stateでもテンプレートメソッドパターンでコピー用のクラスを作って、参照を切り替えるようにしていた。
    // （ただ、決められた流れで必ず全部外部データをコピーしているので、不変オブジェクトは成立していなかった。）
    [Serializable]
    public class CDtIndexPagePair
    {
        // ログ用ファイル名
        private const string LOG_CLASS_NAME = "CDtIndexPagePair";

        #region プロパティ
        /// <summary>
        /// ページ索引
        /// </summary>
        public int PageIndex { get; private set; }

        /// <summary>
        /// ページ構成情報
        /// </summary>
        public CDtPageComposition PageComposition { get; private set; }
        #endregion

        #region 生成
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIndexPagePair() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pageIndex">ページ索引</param>
        /// <param name="i_pageComposition">ページ構成情報</param>
        public CDtIndexPagePair(int i_pageIndex, CDtPageComposition i_pageComposition)
        {
            // The end log in finally runs even when one of the argument checks throws.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtIndexPagePair"
                    , "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_pageComposition);

                // パラメータチェック
                // ページ索引
                if (i_pageIndex < 0)
                {
                    // The index check runs first, so a call with -1 and null fails with
                    // ArgumentException; an index of 0 passes.
                    throw new ArgumentException("i_pageIndexの値が不正な値です");
                }
                else if (i_pageComposition == null)
                {
                    // The null check on the composition runs only after the index is known to be
                    // non-negative.
                    throw new ArgumentNullException("i_pageComposition");
                }

                // プロパティ初期化
                PageIndex = i_pageIndex;
                // The pair holds the object returned by Copy() instead of the caller's reference.
                PageComposition = i_pageComposition.Copy();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtIndexPagePair");
            }
        } // 命袋 A-0002-0001-07417

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="i_other">Clone対象</param>
        public CDtIndexPagePair(CDtIndexPagePair i_other)
        {
            // Copies a pair field by field. Clone uses this constructor.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtIndexPagePair"
                    , "Argument1 = {0}", i_other);

                // パラメータチェック;
                if (i_other == null)
                {
                    // The source is rejected before any of its properties is read.
                    throw new ArgumentNullException("i_other");
                }

                // The index is a value type and is copied directly; the composition goes through
                // Copy() below.
                PageIndex = i_other.PageIndex;

                // 命袋 A-0002-0001-07418
                PageComposition = i_other.PageComposition.Copy();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtIndexPagePair");
            }
        } // 命袋 A-0002-0001-07419

        #endregion

        #region 比較

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="i_x">比較対象</param>
        /// <param name="i_y">比較対象</param>
        /// <returns> 0:一致 &lt;0:i_xが小さい &gt;0:i_xが大きい</returns>
        public static int Compare(CDtIndexPagePair i_x, CDtIndexPagePair i_y)
        {
            // ところどころreturn禁止です
            int ret = 0;

            // Nulls are ordered after non-null pairs, and the result is always -1, 0 or 1.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Compare"
                    , "Argument1 = {0} : Argument2 = {1}", i_x, i_y);

                // Only PageIndex decides the order. Index 4 against 1 gives 1, and equal indexes
                // give 0 even when the compositions differ, so Compare can return 0 for pairs that
                // Equals reports as different.
                if (i_x != null && i_y != null)
                {
                    if (i_x.PageIndex < i_y.PageIndex)
                    {
                        ret = -1;
                    }
                    else if (i_x.PageIndex > i_y.PageIndex)
                    {
                        ret = 1;
                    }
                    else
                    {
                        // 命袋 A-0002-0001-07420
                        if (i_x.PageIndex < i_y.PageIndex)
                        {
                            ret = -1;
                        }
                        else if (i_x.PageIndex > i_y.PageIndex)
                        {
                            ret = 1;
                        }
                        else
                        {
                            ret = 0;
                        }
                    }
                }
                else if (i_x == null && i_y == null)
                {
                    // Two null arguments compare equal.
                    ret = 0;
                }
                else
                {
                    // どちらかがnull
                    if (i_x != null)
                    {
                        // One side is null here, so just one assignment runs: (pair, null) gives
                        // -1 and (null, pair) gives 1.
                        ret = -1;    // xが小さい
                    }
                    if (i_y != null)
                    {
                        ret = 1;    // xが大きい
                    }
                }
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Compare"
                    , "Return = {0}", ret);
            }

            // There is a single exit after finally, so the logged return value matches what the
            // caller receives.
            return ret;
        }

        #endregion

        #region オーバーライド・演算子のオーバーロード

        /// <summary>
        /// ハッシュ値を計算する
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            int ret = 0;

            // The result is PageIndex XOR the composition's hash, e.g. 6 ^ 3 = 5. This reads
            // PageComposition, so the call depends on it having been set.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetHashCode");

                // 各プロパティの計算したハッシュ値をXORをする
                ret = PageIndex.GetHashCode() ^ PageComposition.GetHashCode();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetHashCode"
                    , "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// このオブジェクトと指定したオブジェクトが等しいかどうかを比較する
        /// </summary>
        /// <param name="obj">指定したオブジェクト</param>
        /// <returns>true:等しい false:それ以外</returns>
        public override bool Equals(object obj)
        {
            bool ret = false;

            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Equals"
                    , "Argument1 = {0}", obj);

                // Null or a different type becomes null here, which makes the typed overload
                // return false.
                CDtIndexPagePair o = obj as CDtIndexPagePair;

                // Binds to the virtual Equals(CDtIndexPagePair), so overrides in derived classes
                // are honoured.
                ret = Equals(o);
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Equals"
                    , "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// このオブジェクトと指定したCDtIndexPagePair オブジェクトが等しいかどうかを判断する
        /// </summary>
        /// <param name="obj">指定したオブジェクト</param>
        /// <returns>true:等しい false:それ以外</returns>
        public virtual bool Equals(CDtIndexPagePair obj)
        {
            bool ret = false;

            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Equals"
                    , "Argument1 = {0}", obj);

                // A null argument keeps ret false, and the later steps are skipped.
                if (obj != null)
                {
                    ret = true;
                }

                if (ret)
                {
                    // 共通項目を比較する

                    ret = PageIndex.Equals(obj.PageIndex);
                }

                if (ret)
                {
                    // Reached only when the indexes are equal; the result then rests on
                    // CDtPageComposition.Equals.
                    ret = PageComposition.Equals(obj.PageComposition);
                }
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Equals"
                    , "Return = {0}", ret);
            }

            return ret;
        }

        #endregion

        #region 実装

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Cloneされたオブジェクト</returns>
        public CDtIndexPagePair Clone()
        {
            CDtIndexPagePair ret = null;

            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // The clone comes from the copy constructor and so carries a fresh Copy() of the
                // composition.
                ret = new CDtIndexPagePair(this);
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Clone"
                    , "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// （用途はInstanceには関係ないが、）命袋のページ構成情報更新（複製）
        /// </summary>
        /// <param name="i_pageComposition">ページ構成情報</param>
        public void UpdatePageComposition(CDtPageComposition i_pageComposition)
        {
            // Replaces the composition and keeps PageIndex. This is the only member that reassigns
            // PageComposition after construction, and the hash value can change as a result.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".UpdatePageComposition"
                    , "Argument1 = {0}", i_pageComposition);

                // パラメータチェック
                if (i_pageComposition == null)
                {
                    // A null argument leaves the existing composition in place.
                    throw new ArgumentNullException("i_pageComposition");
                }

                // 命袋 A-0002-0001-07422
                PageComposition = i_pageComposition.Copy();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".UpdatePageComposition");
            }
        } // 命袋 A-0002-0001-07423

        #endregion

        #region ログ用

        /// <summary>
        /// メンバ変数をすべて出力する
        /// </summary>
        /// <returns>メンバ変数</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                // The output begins with ", PageIndex:" followed by ", PageComposition:", so it
                // always opens with a comma.
                StringBuilder strBuild = new StringBuilder();

                // 登録順で処理
                // 基本項目
                strBuild.AppendFormat(CultureInfo.CurrentCulture, ", PageIndex: {0}", PageIndex);

                // リスト項目
                // 命袋 A-0002-0001-07424
                strBuild.AppendFormat(CultureInfo.CurrentCulture, ", PageComposition: {0}", PageComposition);

                ret = strBuild.ToString();
            }
            // 命袋 A-0002-0001-07425
            catch (Exception)
            {
                // ログ書込なので何もしない
                ret = string.Empty;
                // Rethrowing means the caller sees the exception; the empty string assigned above
                // is never returned.
                throw;
            }

            return ret;
        }

        #endregion
    }
}
