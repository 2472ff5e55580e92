/*
 * Holds the options for printing a manuscript: whether to print it, whether to fit the output to
 * the printable area, and a list that maps PDF page positions to document numbers. The public
 * constructor requires that list and starts both flags as false. ConvertToDocumentNumber then
 * checks the position and reads the list. ToString reports only the two flags.
 */
namespace Selnevel.elroVo.Binder.Output
{
	using Selnevel.iW.Common.Library;
	using System;
	using System.Globalization;
	using System.Text;
    using Selnevel.elroVo.Binder.Device;

    /// <summary>
    /// 原稿印刷
    /// </summary>
    public class CDtManuscriptPrintOption
    {
        /// <summary>
        /// PDFページインデックスリスト
        /// </summary>
        private System.Collections.Generic.IList<int> m_pdfPageIndexList;

        /// <summary>
        /// 原稿印刷フラグ
        /// </summary>
        public bool IsManuscriptPrint
        {
            get;
            set;
        }

        /// <summary>
        /// 印刷面積 に 出力領域をフィットさせるかどうかのフラグ
        /// </summary>
        public bool IsFitPrintableArea
        {
            get;
            set;
        }
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtManuscriptPrintOption()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pdfPageIndexList">PDFページインデックスリスト</param>
        public CDtManuscriptPrintOption(System.Collections.Generic.IList<int> i_pdfPageIndexList)
        {
            try
            {
                if (null == i_pdfPageIndexList)
                {
                    // Rejecting null here lets ConvertToDocumentNumber read Count without a null
                    // check.
                    throw new System.ArgumentNullException("i_pdfPageIndexList", "null指定は出来ません.");
                }

                // Both flags start false, and callers turn them on afterwards through the setters.
                this.IsManuscriptPrint = false;
                this.IsFitPrintableArea = false;
                this.m_pdfPageIndexList = i_pdfPageIndexList;
            }
            finally
            {
            }
        }

        #endregion // コンストラクタ

        /// <summary>
        /// 指定したインデックスのPDFページ番号をドキュメント番号に変換する
        /// </summary>
        /// <param name="i_pageIndex">インデックス</param>
        /// <returns>ドキュメント番号</returns>
        public int ConvertToDocumentNumber(int i_pageIndex)
        {
            int resultDocumentNumber = -1;

            try
            {
                // Valid positions are 0 to Count-1. With three entries, 0, 1 and 2 pass, while -1
                // or 3 throw. So the -1 set above is never returned.
                if (0 > i_pageIndex || this.m_pdfPageIndexList.Count <= i_pageIndex)
                {
                    throw new System.ArgumentOutOfRangeException("i_pageIndex");
                }

                // With the list {4, 7, 9}, index 1 returns 7.
                resultDocumentNumber = this.m_pdfPageIndexList[i_pageIndex];
            }
            finally
            {
            }

            return resultDocumentNumber;
        }
        #region Overrid

        /// <summary>
        /// 文字列で現在のオブジェクト表現を返す
        /// </summary>
        /// <returns>文字列で現在のオブジェクト表現</returns>
        public override string ToString()
        {
            System.Text.StringBuilder buffer = new StringBuilder();
            // The base text is the default object text. The page index list is not part of the
            // output.
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsManuscriptPrint: {0}", this.IsManuscriptPrint);
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsFitPrintableArea: {0}", this.IsFitPrintableArea);

            return buffer.ToString();
        }
        #endregion // Overrid

    }
}
