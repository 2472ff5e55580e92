/*
 * Identifies a place in a document's structure by a zero-based chapter index and page index, with
 * -1 marking an absent index. A place with only a chapter set denotes a whole chapter, one with
 * both set denotes a page, and one with both at -1 is the invalid place. Equals and GetHashCode
 * give places value equality. The static Compare orders them by chapter, then page, and CompareTo
 * and the < and > operators share it. The == and != operators compare references only, so they do
 * not tell whether two places hold the same indexes.
 */
using System;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ドキュメント構成の位置情報を保持する
    /// 比較し、 前者が小さいと負の数値、後者が小さいと正の数値を返す
    /// 詳細は以下を参照
    /// http://msdn2.microsoft.com/ja-jp/library/94sk9xfc.aspx
    /// </summary>
    [Serializable()]
    public class CDtCompositionPlace : IComparable<CDtCompositionPlace>
    {
        #region Log
        private const string LOG_CLASS_NAME = "CDtCompositionPlace";
        #endregion Log

        #region 定数定義
        /// <summary>
        /// 無効な実インデックスを表現する
        /// </summary>
        public static readonly int INVALID_INDEX = -1;
        #endregion

        #region private な変数
        /// <summary>
        /// 無効な位置情報インスタンス
        /// </summary>
        private static readonly CDtCompositionPlace s_invalidPosition = new CDtCompositionPlace(INVALID_INDEX, INVALID_INDEX);
        #endregion

        #region Public 変数
        /// <summary>
        /// この位置情報が無効さを判定する。
        /// </summary>
        public bool IsInvalid
        {
            get
            {
                // Compares against the static invalid instance, which is built with INVALID_INDEX.
                // Static initializers run in text order, so INVALID_INDEX must stay declared above
                // that instance, or the instance would be built with 0 and 0.
                return ChapterIndex == s_invalidPosition.ChapterIndex && PageIndex == s_invalidPosition.PageIndex;
            }
        }

        /// <summary>
        /// 位置情報が示した内容の種別
        /// </summary>
        public enum DtPositionType : int
        {
            /// <summary>
            /// 何も指定されない。
            /// </summary>
            None = 0,
            /// <summary>
            /// ありえない状態が現れた
            /// </summary>
            Invalid = 1,
            /// <summary>
            /// チャプターを指定している
            /// </summary>
            Chapter = 2,
            /// <summary>
            /// ページを指定している
            /// </summary>
            Page = 3,
        }

        /// <summary>
        /// チャプター上での位置(0 オリジン)
        /// </summary>
        public int ChapterIndex
        {
            get;
            set;
        }

        /// <summary>
        /// ページ中での位置(0 オリジン)
        /// </summary>
        public int PageIndex
        {
            get;
            set;
        }


        /// <summary>
        /// 位置情報の種別を返す。
        /// </summary>
        public DtPositionType PositionType
        {
            get
            {
                // Chapter needs a chapter index other than -1 with page -1, and Page needs both
                // indexes other than -1; everything else gives Invalid, and None is never
                // returned. For example, (2, -1) is Chapter, (2, 5) is Page and (-1, 5) is
                // Invalid. Only -1 counts as absent, so (-3, 0) is reported as Page.
                DtPositionType retVal = DtPositionType.Invalid;
                if (ChapterIndex != INVALID_INDEX && PageIndex == INVALID_INDEX)
                {
                    retVal = DtPositionType.Chapter;
                }
                else if (ChapterIndex != INVALID_INDEX && PageIndex != INVALID_INDEX)
                {
                    retVal = DtPositionType.Page;
                }

                return retVal;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ. 
        /// ここで設定した値は無効値となる
        /// </summary>
        public CDtCompositionPlace()
        {
            // The default place is the invalid one, with both indexes at -1.
            ChapterIndex = INVALID_INDEX;
            PageIndex = INVALID_INDEX;
        }

        /// <summary>
        /// コンストラクタ
        /// 指定したチャプターを指し示す位置情報を収容する
        /// (ページ位置は INVALID_INDEX となる)
        /// </summary>
        public CDtCompositionPlace(Int32 i_chapterIndex)
        {
            // A chapter-only place: the page index is -1, so PositionType reports Chapter whenever
            // the chapter index is not -1.
            ChapterIndex = i_chapterIndex;
            PageIndex = INVALID_INDEX;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterIndex">チャプター位置</param>
        /// <param name="i_pageIndex">ページ位置</param>
        public CDtCompositionPlace(Int32 i_chapterIndex, Int32 i_pageIndex)
        {
            ChapterIndex = i_chapterIndex;
            PageIndex = i_pageIndex;
        }
        #endregion

        #region コンバート
        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string retVal = String.Empty;

            try
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                builder.AppendFormat("Base: {0}", base.ToString());
                builder.AppendFormat(", ChapterIndex: {0}", ChapterIndex);
                builder.AppendFormat(", PageIndex: {0}", PageIndex);

                retVal = builder.ToString();
            }
            catch
            {
                retVal = String.Empty;
                throw;
            }

            return retVal;
        }
        #endregion

        #region 比較
        /// <summary>
        /// オブジェクトのHashCodeを取得する。
        /// </summary>
        public override int GetHashCode()
        {
            Int32 retVal = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtCompositionPlace.GetHashCode");
                // Int32.GetHashCode returns the value itself, so the XOR gives (1, 2) and (2, 1)
                // the same hash 3, and the invalid place hashes to 0. Equal places always share a
                // hash because both indexes feed it.
                retVal = ChapterIndex.GetHashCode() ^ PageIndex.GetHashCode();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtCompositionPlace.GetHashCode", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ２つのオブジェクトが等しいかを判定する.
        /// </summary>
        /// <param name="obj">比較対象となるオブジェクト</param>
        /// <returns>等しい場合はtrue、それ以外はfalseを返す</returns>
        public override bool Equals(object obj)
        {
            Boolean retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtCompositionPlace.Equals", "Argument1 = {0}", "Object");

                // A null argument or one that is not a place becomes null here, and the call below
                // returns false for it. That call binds to the typed Equals overload because
                // position is statically a CDtCompositionPlace.
                CDtCompositionPlace position = obj as CDtCompositionPlace;

                retVal = Equals(position);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtCompositionPlace.Equals", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// ２つのオブジェクトが等しいかを判定する.
        /// </summary>
        /// <param name="i_position">比較対象となるオブジェクト</param>
        /// <returns>等しい場合はtrue、それ以外はfalseを返す</returns>
        public virtual bool Equals(CDtCompositionPlace i_position)
        {
            bool retVal = false;

            // This null test uses the overloaded != operator, which compares references and does
            // not call Equals, so there is no recursion. Two places are equal only when both
            // indexes match.
            if (i_position != null)
            {
                retVal = true;
            }

            if (retVal == true)
            {
                retVal = ChapterIndex.Equals(i_position.ChapterIndex);
            }

            if (retVal == true)
            {
                retVal = PageIndex.Equals(i_position.PageIndex);
            }

            return retVal;
        }
        #endregion

        #region Public メソッド
        /// <summary>
        /// ドキュメント構成の位置情報の比較を行う。
        /// </summary>
        public static int Compare(object i_x, object i_y)
        {
            Int32 retVal = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtCompositionPlace.Compare", "Argument1 = {0} : Argument2 = {1}", "Object", "Object");

                CDtCompositionPlace position1 = i_x as CDtCompositionPlace;
                CDtCompositionPlace position2 = i_y as CDtCompositionPlace;

                // The chapter index decides first and the page index only breaks ties: (1, 5)
                // sorts before (2, 0). The chapter-only place (3, -1) sorts before (3, 0) because
                // its page index is -1.
                if (position1 != null && position2 != null)
                {
                    if (position1.ChapterIndex < position2.ChapterIndex)
                    {
                        retVal = -1;
                    }
                    else if (position1.ChapterIndex > position2.ChapterIndex)
                    {
                        retVal = 1;
                    }
                    else
                    {
                        if (position1.PageIndex < position2.PageIndex)
                        {
                            retVal = -1;
                        }
                        else if (position1.PageIndex > position2.PageIndex)
                        {
                            retVal = 1;
                        }
                        else
                        {
                            retVal = 0;
                        }
                    }
                }
                else
                {
                    // Arguments that are null or not places count as empty, and two empties are
                    // equal. A non-empty one sorts before an empty one, so Compare(place, null) is
                    // -1 and Compare(null, place) is 1.
                    if (position1 == null && position2 == null)
                    {
                        retVal = 0;
                    }
                    else
                    {
                        if (position1 != null)
                        {
                            //Y が空
                            retVal = -1;
                        }

                        if (position2 != null)
                        {
                            //X が空
                            retVal = 1;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtCompositionPlace.Compare", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 自身と指定されたオブジェクトを比較し、
        /// 自身が他方より小さければ負数を、
        /// 等しければゼロを返す。
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(CDtCompositionPlace other)
        {
            int retVal = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtCompositionPlace.CompareTo", "Argument1 = {0}", LOG_CLASS_NAME);
                // Delegates with this as the first argument, so a null other gives -1 and nulls
                // sort after every place.
                retVal = CDtCompositionPlace.Compare(this, other);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtCompositionPlace.CompareTo", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 自分自身を複製し、新規インスタンスを返す。
        /// </summary>
        /// <returns></returns>
        public virtual CDtCompositionPlace Clone()
        {
            // Makes a new instance with the same indexes: Equals on the clone returns true, while
            // == returns false because the instances differ.
            return new CDtCompositionPlace(this.ChapterIndex, this.PageIndex);
        }
        #endregion

        #region Public Operator
        /// <summary>
        /// ２つの構成位置情報が同一インスタンスかを判定する。
        /// </summary>
        /// <param name="i_param1">比較対象</param>
        /// <param name="i_param2">比較対象</param>
        /// <returns>同一の場合は true, 異なる場合は false</returns>
        public static bool operator ==(CDtCompositionPlace i_param1, CDtCompositionPlace i_param2)
        {
            // Reference identity only: two separately built places with equal indexes are not ==
            // even though Equals returns true, and two nulls are ==.
            return Object.ReferenceEquals(i_param1, i_param2);
        }

        /// <summary>
        /// ２つの構成位置情報が異なるインスタンスかを判定する。
        /// </summary>
        /// <param name="i_param1">比較対象</param>
        /// <param name="i_param2">比較対象</param>
        /// <returns>異なる場合は true, 同一の場合は false</returns>
        public static bool operator !=(CDtCompositionPlace i_param1, CDtCompositionPlace i_param2)
        {
            return !Object.ReferenceEquals(i_param1, i_param2);
        }

        /// <summary>
        /// １つ目の構成位置情報が，２つ目より小さいかを判定する。
        /// </summary>
        /// <param name="i_param1">１つ目</param>
        /// <param name="i_param2">２つ目</param>
        /// <returns>１つ目の構成位置情報が，２つ目より小さい場合に true を返す。</returns>
        public static bool operator <(CDtCompositionPlace i_param1, CDtCompositionPlace i_param2)
        {
            Boolean retVal = false;
            // Uses the same ordering as Compare, so a place is < null, and null is never <
            // anything.
            if (CDtCompositionPlace.Compare(i_param1, i_param2) < 0)
            {
                retVal = true;
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// １つ目の構成位置情報が，２つ目より大きいかを判定する。
        /// </summary>
        /// <param name="i_param1">１つ目</param>
        /// <param name="i_param2">２つ目</param>
        /// <returns>１つ目の構成位置情報が，２つ目より大きい場合に true を返す。</returns>
        public static bool operator >(CDtCompositionPlace i_param1, CDtCompositionPlace i_param2)
        {
            Boolean retVal = false;
            // Mirror of <: null > place is true, and place > null is false.
            if (CDtCompositionPlace.Compare(i_param1, i_param2) > 0)
            {
                retVal = true;
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }
        #endregion
    }
}
