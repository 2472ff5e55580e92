/*
 * Captures five lists together: three integer lists of page indexes and page numbers, and two
 * lists of boundary-box lists. The constructor rejects any null argument and copies each outer
 * list, so the object owns its outer lists from then on. The getters hand out those same lists,
 * which callers can still change in place because only the setters are private. ToString writes
 * the five property names with their values for text output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// 分割・結合ページ情報クラス
    /// </summary>
    internal class CDtDividePagesData
    {

        #region プロパティ
        /// <summary>
        /// 分割線が存在するページインデックスモデルのリストを取得および設定する
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PageIndex")]
        public List<int> DividePageIndexList { get; private set; }

        /// <summary>
        /// 分割により追加されたページインデックスリストを取得および設定する
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PageIndex")]
        public List<int> CopyPageIndexList { get; private set; }

        /// <summary>
        /// 分割により追加されたページ番号リストを取得および設定する
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PageNumber")]
        public List<int> CopyPageNumberList { get; private set; }

        /// <summary>
        /// 分割線クラスのリストを取得および設定する
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PageIndex")]
        public List<List<CDtBoundaryBox>> DividePageBoundaryBoxList { get; private set; }

        /// <summary>
        /// 分割時に内容認識により作成されたBoundryBoxリストのリストを取得および設定する
        /// </summary>
        public List<List<CDtBoundaryBox>> DividedSourceBoxList { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dividePageIndexList">分割線が存在するページインデックスモデルのリスト</param>
        /// <param name="i_copyPageIndexList">分割により追加されたページインデックスモデルのリスト</param>
        /// <param name="i_copyPageNumberList">分割により追加されたページ番号リスト</param>
        /// <param name="i_dividePageBoundaryBoxList">分割線クラスのリスト</param>
        /// <param name="i_dividedSourceBoxList">分割時に内容認識により作成されたBoundryBoxリストのリスト</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "count")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo.CDtDividePagesData..ctor(System.Collections.Generic.IList`1<System.Int32>,System.Collections.Generic.IList`1<System.Int32>,System.Collections.Generic.IList`1<System.Int32>,System.Collections.Generic.IList`1<System.Collections.Generic.List`1<Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo.CDtBoundaryBox>>,System.Collections.Generic.IList`1<System.Collections.Generic.List`1<Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo.CDtBoundaryBox>>)")]
        [SuppressMessage("Microsoft.Maintainability", "CA1508:AvoidDeadConditionalCode", Justification = "Logger 可変"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public CDtDividePagesData(IList<int> i_dividePageIndexList, IList<int> i_copyPageIndexList, IList<int> i_copyPageNumberList, IList<List<CDtBoundaryBox>> i_dividePageBoundaryBoxList, IList<List<CDtBoundaryBox>> i_dividedSourceBoxList)
        {
            // Every argument is required. An empty list is accepted and simply gives an empty
            // property, and the lengths of the lists are never compared with each other.
            if (null == i_dividePageIndexList)
            {
                throw new ArgumentNullException("i_dividePageIndexList");
            }
            if (null == i_copyPageIndexList)
            {
                throw new ArgumentNullException("i_copyPageIndexList");
            }
            if (null == i_copyPageNumberList)
            {
                throw new ArgumentNullException("i_copyPageNumberList");
            }
            if (null == i_dividePageBoundaryBoxList)
            {
                throw new ArgumentNullException("i_dividePageBoundaryBoxList");
            }
            if (null == i_dividedSourceBoxList)
            {
                throw new ArgumentNullException("i_dividedSourceBoxList");
            }

            // new List<int>(collection) copies the elements, so later Add or Remove calls on the
            // caller's lists do not reach these properties.
            this.DividePageIndexList = new List<int>(i_dividePageIndexList); // 分割作業のページインデックスモデルのリスト
            this.CopyPageIndexList = new List<int>(i_copyPageIndexList); // 分割により追加されたページインデックスモデルのリスト
            this.CopyPageNumberList = new List<int>(i_copyPageNumberList);
            // Only the outer list is copied: each inner List<CDtBoundaryBox> is the same object
            // the caller passed. Adding or removing boxes in an inner list through either side is
            // therefore seen by both.
            this.DividePageBoundaryBoxList = new List<List<CDtBoundaryBox>>(i_dividePageBoundaryBoxList); // 分割線クラスのリスト
            this.DividedSourceBoxList = new List<List<CDtBoundaryBox>>(i_dividedSourceBoxList); // 分割時に内容認識により作成されたBoundryBoxリストのリスト
        }
        #endregion

        #region オーバーライド
        /// <summary>
        /// このインスタンスの値を文字列に変換します。
        /// </summary>
        /// <returns>このインスタンスを表す System.String。</returns>
        public override string ToString()
        {

            // Each appended part starts with a comma and a space, so a non-empty result begins
            // with that separator too.
            string ret = string.Empty;
            try
            {

                // StringBuilderクラスのインスタンスを初期化
                StringBuilder str = new StringBuilder();

                // A List passed as a format argument is written through its ToString, which for
                // List<T> gives the type name. The output shows each property name with its list
                // type, not the element values.
                str.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DividePageIndexList: {0}", DividePageIndexList);
                str.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CopyPageIndexList: {0}", CopyPageIndexList);
                str.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CopyPageNumberList: {0}", CopyPageNumberList);
                str.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DividePageBoundaryBoxList: {0}", DividePageBoundaryBoxList);
                str.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DividedSourceBoxList: {0}", DividedSourceBoxList);


                ret = str.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                // Any exception raised while building the string propagates unchanged to the
                // caller.
                throw;
            }
            return ret;
        }
        #endregion

    }

}
