/*
 * Pairs a non-negative chapter index with its own copy of a chapter composition, and gives
 * ordering, equality, hashing, cloning and a log string for such pairs. Both public constructors
 * validate their input and keep the object returned by Copy() rather than the caller's reference.
 * Compare orders only by ChapterIndex, while Equals and GetHashCode also use the composition.
 * Properties have private setters, so after construction only UpdateChapterComposition can change
 * the pair, and it replaces the composition alone. Every method except ToString writes start and
 * end entries through CDtDefines.LOGGER inside try/finally, so the end entry is written even when
 * the method throws.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    // <summary>
    /// 
    /// 章構成と章索引ペア情報
    /// （章構成が違う場合でも、命袋は新規に作らないようにする）
    /// </summary>
    // 命袋
    /// A-0002-0001-07472
    /// --------
    /// 大体、Instanceのクラスは一旦、不変オブジェクトにしておき、
    /// 不変オブジェクトだと面倒なクラスについては、Changerクラスを派生させて可変にしている。
    /// Stateでもテンプレートメソッドパターンでコピー用のクラスを作って、参照を切り替えるようにしていた。
    /// （ただ、決められた流れで必ず全部外部データをコピーしているので、不変オブジェクトは成立していなかった。）
    [Serializable]
    public class CDtIndexChapterPair
    {
        // ログ用ファイル名
        private const string LOG_CLASS_NAME = "CDtIndexChapterPair";

        #region プロパティ
        /// <summary>
        /// 章番号
        /// </summary>
        public int ChapterIndex { get; private set; }

        /// <summary>
        /// 章構成情報
        /// </summary>
        public CDtChapterComposition ChapterComposition { get; private set; }
        #endregion

        #region 生成
        /// <summary>
        /// デフォルトコンストラクタ（非公開）
        /// </summary>
        private CDtIndexChapterPair() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterIndex">章索引</param>
        /// <param name="i_chapterComposition">章構成情報</param>
        public CDtIndexChapterPair(int i_chapterIndex, CDtChapterComposition i_chapterComposition)
        {
            // The finally block writes the end log whether validation passes or throws.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtIndexChapterPair"
                    , "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_chapterComposition);

                // パラメータチェック
                // 章番号
                if (i_chapterIndex < 0)
                {
                    // The index is checked before the composition, so (-1, null) raises
                    // ArgumentException and not ArgumentNullException; 0 is accepted as a valid
                    // index.
                    throw new ArgumentException("i_chapterIndexの値が不正な値です");
                }
                else if (i_chapterComposition == null)
                {
                    throw new ArgumentNullException("i_chapterComposition");
                }

                // プロパティ初期化
                ChapterIndex = i_chapterIndex;
                // The pair keeps the result of Copy() instead of the argument; the copy
                // constructor and UpdateChapterComposition follow the same rule.
                ChapterComposition = i_chapterComposition.Copy();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtIndexChapterPair");
            }
        } // 命袋 A-0002-0001-07473

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="i_other">Clone対象</param>
        public CDtIndexChapterPair(CDtIndexChapterPair i_other)
        {
            // Builds a pair from an existing pair and gives it a fresh Copy() of that pair's
            // composition; Clone relies on this constructor.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtIndexChapterPair"
                    , "Argument1 = {0}", i_other);

                // パラメータチェック
                if (i_other == null)
                {
                    // The null check comes before any read of i_other, so a null source gives
                    // ArgumentNullException rather than a NullReferenceException.
                    throw new ArgumentNullException("i_other");
                }

                // プロパティ初期化

                // 命袋 A-0002-0001-07474
                ChapterIndex = i_other.ChapterIndex;

                // The new pair does not share the source's composition reference; each side holds
                // its own Copy() result.
                ChapterComposition = i_other.ChapterComposition.Copy();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtIndexChapterPair");
            }
        } // 命袋 A-0002-0001-07475

        #endregion

        #region 比較

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="i_x">比較対象</param>
        /// <param name="i_y">比較対象</param>
        /// <returns> 0:一致 &lt;0:i_xが小さい &gt;0:i_xが大きい</returns>
        public static int Compare(CDtIndexChapterPair i_x, CDtIndexChapterPair i_y)
        {
            // ところどころreturn禁止です
            int ret = 0;

            // Nulls sort after non-null pairs, and the return value is always -1, 0 or 1.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Compare"
                    , "Argument1 = {0} : Argument2 = {1}", i_x, i_y);

                // With both pairs present only ChapterIndex decides, e.g. index 2 against 5 gives
                // -1 and 5 against 2 gives 1. Two pairs with the same index compare as 0 even when
                // their compositions differ, although Equals returns false for them.
                if (i_x != null && i_y != null)
                {
                    if (i_x.ChapterIndex < i_y.ChapterIndex)
                    {
                        ret = -1;
                    }
                    else if (i_x.ChapterIndex > i_y.ChapterIndex)
                    {
                        ret = 1;
                    }
                    else
                    {
                        // 命袋 A-0002-0001-07476
                        if (i_x.ChapterIndex < i_y.ChapterIndex)
                        {
                            ret = -1;
                        }
                        else if (i_x.ChapterIndex > i_y.ChapterIndex)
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
                    // Two nulls compare as equal.
                    ret = 0;
                }
                else
                {
                    // どちらかがnull
                    if (i_x != null)
                    {
                        // Exactly one argument is null here, so only one of these two assignments
                        // runs: Compare(p, null) gives -1 and Compare(null, p) gives 1.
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

            // The value is returned only after the finally block, so the end log records the final
            // result.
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

            // XORs the two property hashes. Int32.GetHashCode returns the value itself, so index 3
            // with a composition hash of 5 gives 3 ^ 5 = 6.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetHashCode");

                // 各プロパティの計算したハッシュ値をXORをする
                ret = ChapterIndex.GetHashCode() ^ ChapterComposition.GetHashCode();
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

                // The as cast yields null for a null argument or any other type, and the typed
                // overload then returns false.
                CDtIndexChapterPair o = obj as CDtIndexChapterPair;

                // Because o is typed as CDtIndexChapterPair, this calls the virtual typed
                // overload, so a subclass override of it also applies to Equals(object).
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
        /// このオブジェクトと指定したCDtIndexChapterPair オブジェクトが等しいかどうかを判断する
        /// </summary>
        /// <param name="i_numberChapterPair">指定したオブジェクト</param>
        /// <returns>true:等しい false:それ以外</returns>
        public virtual bool Equals(CDtIndexChapterPair i_numberChapterPair)
        {

            bool ret = false;

            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Equals"
                    , "Argument1 = {0}", i_numberChapterPair);

                // ret doubles as a gate: a null argument leaves it false and skips both property
                // comparisons.
                if (i_numberChapterPair != null)
                {
                    ret = true;
                }

                if (ret)
                {
                    // 共通項目を比較する

                    ret = ChapterIndex.Equals(i_numberChapterPair.ChapterIndex);
                }

                if (ret)
                {
                    // The composition is compared only when the indexes already match, using
                    // CDtChapterComposition's own Equals.
                    ret = ChapterComposition.Equals(i_numberChapterPair.ChapterComposition);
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
        public CDtIndexChapterPair Clone()
        {
            CDtIndexChapterPair ret = null;

            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // Delegates to the copy constructor, so the clone gets its own Copy() of the
                // composition and the same index.
                ret = new CDtIndexChapterPair(this);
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
        /// （用途はInstanceには関係ないが、）命袋の章構成情報更新（複製）
        /// </summary>
        /// <param name="i_chapterComposition">章構成情報</param>
        public void UpdateChapterComposition(CDtChapterComposition i_chapterComposition)
        {
            // Replaces only the composition and leaves ChapterIndex untouched. GetHashCode reads
            // ChapterComposition, so the hash can change after this call.
            try
            {
                // 関数開始ログの出力
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".UpdateChapterComposition"
                    , "Argument1 = {0}", i_chapterComposition);

                // パラメータチェック
                if (i_chapterComposition == null)
                {
                    // On a null argument the current composition is kept and ArgumentNullException
                    // is thrown.
                    throw new ArgumentNullException("i_chapterComposition");
                }

                // 命袋 A-0002-0001-07478
                ChapterComposition = i_chapterComposition.Copy();
            }
            finally
            {
                // 関数終了ログの出力
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".UpdateChapterComposition");
            }
        } // 命袋 A-0002-0001-07479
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
                // Builds "ChapterIndex" then "ChapterComposition", each with a leading ", ", so
                // the text starts with a comma. This method writes no log entries.
                StringBuilder strBuild = new StringBuilder();

                // 登録順で処理
                // 共通項目
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ChapterIndex: {0}", ChapterIndex);

                // リスト項目
                // 命袋 A-0002-0001-07480
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ChapterComposition: {0}", ChapterComposition);

                ret = strBuild.ToString();
            }
            catch (Exception)
            {
                // ログ書込なので何もしない
                ret = string.Empty;
                // The exception is rethrown, so the caller gets the exception and never the empty
                // string.
                throw;
            }

            return ret;
        }

        #endregion
    } // End of class CDtIndexChapterPair

}
