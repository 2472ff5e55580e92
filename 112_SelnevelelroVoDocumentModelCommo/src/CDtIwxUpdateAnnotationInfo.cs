/*
 * Holds the answer to an annotation request, including placeholders: whether annotations are
 * requested, the requested annotation strings, and the document page count. Values arrive only
 * through the three-argument constructor or SetParameter, which always replace all three together;
 * outside code can read them but not set them one by one. The parameterless constructor gives a
 * no-request state with an empty collection and a page count of -1.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// .iwmの注釈(プレースホルダ含む)要求を返却するクラス
    /// </summary>
    public class CDtIwxUpdateAnnotationInfo
    {
        #region property

        /// <summary>
        /// 注釈要求有無
        /// </summary>
        /// <value>注釈要求有無(true: 要求あり false: 要求なし)</value>
        public bool HasAnnotation
        {
            get;
            private set;
        }

        /// <summary>
        /// 要求注釈文字列
        /// </summary>
        /// <value>要求注釈文字列</value>
        public StringCollection AnnotationTextList
        {
            get;
            // The collection passed in is stored by reference, not copied, so later edits by the
            // caller show up here; a null argument is stored as null.
            private set;
        }

        /// <summary>
        /// 文書ページ数
        /// </summary>
        /// <value>文書ページ数</value>
        public int DocumentPageCount
        {
            get;
            private set;
        }

        #endregion // property

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwxUpdateAnnotationInfo()
        {
            this.HasAnnotation = false;
            this.AnnotationTextList = new StringCollection();
            // -1 is below any real page count, including 0, so the default state can be told apart
            // from a supplied count.
            this.DocumentPageCount = -1;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_hasAnnotation">注釈要求有無(true: 要求あり false: 要求なし)</param>
        /// <param name="i_annotationTextList">要求注釈文字列</param>
        /// <param name="i_pageCount">文書ページ数</param>
        public CDtIwxUpdateAnnotationInfo(bool i_hasAnnotation, StringCollection i_annotationTextList, int i_pageCount)
        {
            // The arguments are stored without checks, so a negative page count or a null list is
            // accepted.
            this.HasAnnotation = i_hasAnnotation;
            this.AnnotationTextList = i_annotationTextList;
            this.DocumentPageCount = i_pageCount;
        }

        #endregion // constructor

        #region method

        /// <summary>
        /// パラメータセット
        /// </summary>
        /// <param name="i_hasAnnotation">注釈要求有無(true: 要求あり false: 要求なし)</param>
        /// <param name="i_annotationTextList">要求注釈文字列</param>
        /// <param name="i_pageCount">文書ページ数</param>
        public void SetParameter(bool i_hasAnnotation, StringCollection i_annotationTextList, int i_pageCount)
        {
            // All three values are overwritten at once, so updating one means restating the other
            // two.
            this.HasAnnotation = i_hasAnnotation;
            this.AnnotationTextList = i_annotationTextList;
            this.DocumentPageCount = i_pageCount;
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", HasAnnotation: {0}", this.HasAnnotation);
            // StringCollection does not override ToString, so this prints its type name, not the
            // strings it holds.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AnnotationTextList: {0}", this.AnnotationTextList);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DocumentPageCount: {0}", this.DocumentPageCount);

            return sb.ToString();
        }

        #endregion // method
    }
}
