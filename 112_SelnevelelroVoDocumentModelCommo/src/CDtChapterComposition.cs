/*
 * Describes one chapter as an ordered list of page composition entries plus a numeric ID and a
 * name, and can be cloned and stored through custom serialization. The page count is kept in a
 * separate counter that GetPageCount returns. InsertPage and RemoveAtPage adjust it alongside the
 * list, and the deserialization constructor rebuilds it from the list size. The copy constructor,
 * used by Copy, deep-copies every page through the page type's own copy constructor. GetObjectData
 * and the deserialization constructor exchange the same three keys, and a static default name is
 * shared by every instance under its own lock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// チャプター構成に関する情報を持つクラス
    /// </summary>
    [Serializable()]
    public class CDtChapterComposition : ISerializable
    {
        #region Log
        private const string LOG_CLASS_NAME = "CDtChapterComposition";
        #endregion Log

        #region メンバ変数
        /// <summary>
        /// シリアライズ用定数
        /// </summary>

        protected const String SERIALIZABLE_PAGE_COMPOSITION_LIST_KEY = "m_pageCompositionList";
        protected const String SERIALIZABLE_ID_KEY = "_ID";
        protected const String SERIALIZABLE_NAME_KEY = "_name";

        /// <summary>
        /// Starts null and is replaced by a new list in every constructor except the
        /// deserialization one, which assigns it only if the list key is present.
        /// </summary>
        private IList<CDtPageComposition> m_pageCompositionList = null;
        private static String _defaultName = String.Empty;
        private static Object s_defaultNameLockObject = new Object();

        /// <summary>
        /// Zero after construction unless the two-argument constructor, the copy constructor or
        /// deserialization supplies a value.
        /// </summary>
        [CLSCompliant(false)]
        protected UInt32 _ID = 0;                       // チャプター固有のID
        [CLSCompliant(false)]
        protected String _name;                         // チャプター名
        /// <summary>
        /// Must equal the list's count: GetPageCount returns this value and the copy constructor
        /// reads that many pages. A mismatch makes a copy either drop pages or index past the end
        /// of the list.
        /// </summary>
        protected Int32 m_pageCount = 0;                // ページ枚数
        #endregion メンバ変数

        #region プロパティ
        /// <summary>
        /// 共通のチャプター名称.
        /// </summary>
        public static String DefaultName
        {
            get
            {
                String retVal = String.Empty;

                // The static name is read and written under the same lock object, so accesses from
                // several threads are serialized.
                lock (s_defaultNameLockObject)
                {
                    retVal = _defaultName;
                }

                return retVal;
            }
            set
            {
                lock (s_defaultNameLockObject)
                {
                    _defaultName = value;
                }
            }
        }

        /// <summary>
        /// チャプター固有のID.
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        /// <summary>
        /// チャプター名称.
        /// </summary>
        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null is rejected after logging the error text; an empty string is accepted.
                if (value != null)
                {
                    _name = value;
                }
                else
                {
                    ArgumentNullException e = new ArgumentNullException("value", "nullは指定できない");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
            }
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtChapterComposition()
        {
            // The protected parameterless constructor gives subclasses an empty chapter: no pages,
            // ID 0 and an empty name.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.CDtChapterComposition");

                m_pageCompositionList = new List<CDtPageComposition>();
                _ID = 0;
                _name = String.Empty;
                m_pageCount = 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.CDtChapterComposition");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterName">コンストラクタ処理で設定するチャプター名.</param>
        [CLSCompliant(false)]
        public CDtChapterComposition(String i_chapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.CDtChapterComposition", "Argument1 = {0}", i_chapterName);

                m_pageCompositionList = new List<CDtPageComposition>();
                _ID = 0;
                // String.Copy throws ArgumentNullException for a null name, so this constructor
                // never produces a chapter with a null name; the finally block still writes the
                // end log.
                _name = String.Copy(i_chapterName);
                m_pageCount = 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.CDtChapterComposition");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterId">コンストラクタ処理で設定するチャプターID.</param>
        /// <param name="i_chapterName">コンストラクタ処理で設定するチャプター名.</param>
        [CLSCompliant(false)]
        public CDtChapterComposition(UInt32 i_chapterId, String i_chapterName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.CDtChapterComposition", "Argument1 = {0} : Argument2 = {1}", i_chapterId, i_chapterName);

                m_pageCompositionList = new List<CDtPageComposition>();
                _ID = i_chapterId;
                _name = String.Copy(i_chapterName);
                m_pageCount = 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.CDtChapterComposition");
            }
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="i_chapterComposition">複製する情報を持つインスタンス</param>
        public CDtChapterComposition(CDtChapterComposition i_chapterComposition)
        {
            // プロパティの複製
            if (i_chapterComposition == null)
            {
                throw new System.ArgumentNullException("i_chapterComposition");
            }

            // The ID and name are copied first; String.Copy throws ArgumentNullException when the
            // source's name is null.
            _ID = i_chapterComposition._ID;
            _name = String.Copy(i_chapterComposition._name);

            // フィールドの複製
            Int32 pageCount = i_chapterComposition.GetPageCount();
            // Pages are read through the virtual GetPageCount and GetPageComposition, so a
            // subclass override decides what is copied. Each page is duplicated with its own copy
            // constructor rather than shared.
            m_pageCompositionList = new List<CDtPageComposition>(pageCount);

            for (int pageIndex = 0; pageIndex < pageCount; ++pageIndex)
            {
                CDtPageComposition pageComposition = i_chapterComposition.GetPageComposition(pageIndex);
                m_pageCompositionList.Add(new CDtPageComposition(pageComposition));
            }

            // The counter is set to the number of pages actually copied, keeping it equal to the
            // new list's count.
            m_pageCount = pageCount;
        }

        /// <summary>
        /// 逆シリアライズ用コンストラクタ。
        /// </summary>
        /// <param name="i_serialzationInfo"></param>
        /// <param name="i_context"></param>
        protected CDtChapterComposition(SerializationInfo i_serialzationInfo, StreamingContext i_context)
        {
            if (i_serialzationInfo == null)
            {
                throw new System.ArgumentNullException("i_serialzationInfo");
            }

            // Entries are matched by name and unknown ones are ignored. A missing key leaves the
            // field at its initializer: without the list key the list stays null and the count 0,
            // and without the name key the name is null.
            SerializationInfoEnumerator enumerator = i_serialzationInfo.GetEnumerator();
            while (enumerator.MoveNext())
            {
                switch (enumerator.Name)
                {
                    case SERIALIZABLE_PAGE_COMPOSITION_LIST_KEY:
                        m_pageCompositionList = (List<CDtPageComposition>)i_serialzationInfo.GetValue(SERIALIZABLE_PAGE_COMPOSITION_LIST_KEY, typeof(List<CDtPageComposition>));
                        // The counter is not stored, so it is rebuilt from the deserialized list's
                        // size.
                        m_pageCount = m_pageCompositionList.Count;
                        break;
                    case SERIALIZABLE_ID_KEY:
                        _ID = i_serialzationInfo.GetUInt32(SERIALIZABLE_ID_KEY);
                        break;
                    case SERIALIZABLE_NAME_KEY:
                        _name = i_serialzationInfo.GetString(SERIALIZABLE_NAME_KEY);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion コンストラクタ

        #region ISerializableインターフェイス実装
        /// <summary>
        /// オブジェクトのシリアライズ化を実装します。
        /// </summary>
        /// <param name="info">シリアライズ化ストリーム</param>
        /// <param name="context">Stream ストリームのシリアライズ元またはシリアライズ先を指定</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.GetObjectData", "Argument1 = {0} : Argument2 = {1}", "SerializationInfo", "StreamingContext");

                // A null info is rejected after the start log; the finally block still writes the
                // end log.
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                // リソースの追加
                info.AddValue(SERIALIZABLE_PAGE_COMPOSITION_LIST_KEY, m_pageCompositionList, typeof(List<CDtPageComposition>));
                // These keys are the ones the deserialization constructor looks for; the page
                // counter is left out because that constructor rebuilds it.
                info.AddValue(SERIALIZABLE_ID_KEY, _ID);
                info.AddValue(SERIALIZABLE_NAME_KEY, _name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.GetObjectData");
            }
        }
        #endregion ISerializableインターフェイス実装 

        #region Public メソッド
        /// <summary>
        /// インスタンスを複製し、複製したインスタンスを返す.
        /// </summary>
        /// <returns>複製したセッティングインスタンス.</returns>
        public virtual CDtChapterComposition Copy()
        {
            CDtChapterComposition retVal = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.Copy");
                // Always builds a CDtChapterComposition through the copy constructor, so a
                // subclass that needs a copy of its own type must override Copy.
                retVal = new CDtChapterComposition(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.Copy", "Return = {0}", LOG_CLASS_NAME);
            }

            return retVal;
        }

        /// <summary>
        /// チャプターに設定されたページ枚数を返す.
        /// </summary>
        /// <returns>このチャプターに設定されているページ枚数.</returns>
        public virtual Int32 GetPageCount()
        {
            return m_pageCount;
        }

        /// <summary>
        /// 指定インデックスに配置された、ページ構成情報を返す
        /// </summary>
        /// <param name="i_pageIndex"></param>
        /// <returns></returns>
        public virtual CDtPageComposition GetPageComposition(Int32 i_pageIndex)
        {
            // Indexes the list directly, so an index below 0 or not less than the page count
            // raises ArgumentOutOfRangeException.
            return m_pageCompositionList[i_pageIndex];
        }

        /// <summary>
        /// 新規ページ構成情報を指定インデックス上に挿入する。
        /// </summary>
        /// <param name="i_pageIndex">挿入するページ構成情報のインデックス</param>
        /// <param name="i_page">追加するページ構成情報</param>
        public virtual void InsertPage(Int32 i_pageIndex, CDtPageComposition i_page)
        {
            try
            {
                // Valid indexes run from 0 to the current count inclusive, and inserting at the
                // count appends: a 3-page chapter with a page inserted at 3 ends with 4 pages and
                // the new page at index 3. The counter is raised only after the insert succeeds,
                // so an out-of-range index throws and leaves the count unchanged.
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.InsertPage", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_page);

                // ページ構成情報リストに指定インデックスに挿入する
                m_pageCompositionList.Insert(i_pageIndex, i_page);

                // ページ枚数を増加させる.
                ++m_pageCount;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.InsertPage");
            }
        }

        /// <summary>
        /// 指定位置に存在するページ構成情報を削除する。
        /// </summary>
        /// <param name="i_pageIndex">削除するページ情報</param>
        public virtual void RemoveAtPage(Int32 i_pageIndex)
        {
            try
            {
                // Removes the entry at the index and lowers the counter only after that succeeds.
                // With 4 pages, removing index 1 leaves 3 pages, and the former indexes 2 and 3
                // become 1 and 2. An index outside 0 to count minus 1 throws with the count
                // unchanged.
                CDtDefines.LOGGER.LogFunctionStart("CDtChapterComposition.RemoveAtPage", "Argument1 = {0}", i_pageIndex);

                // 指定位置に存在するページ構成情報を削除する
                m_pageCompositionList.RemoveAt(i_pageIndex);
				
                // ページ枚数を減らす.
                --m_pageCount;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChapterComposition.RemoveAtPage");
            }
        }
        #endregion Public メソッド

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

                // Base is Object.ToString, the type's full name; the pages are not included.
                builder.AppendFormat("Base: {0}", base.ToString());
                builder.AppendFormat(", ID: {0}", _ID);
                builder.AppendFormat(", Name: {0}", _name);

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
    }
}
