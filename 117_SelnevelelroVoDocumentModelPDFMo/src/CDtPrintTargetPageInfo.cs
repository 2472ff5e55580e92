/*
 * Describes one run of pages to print, from PrintStartPage to PrintEndPage inclusive.
 */
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtPrintTargetPageInfo
    {
        /// <summary>
        /// 印刷開始ページ
        /// </summary>
        public int PrintStartPage { get; set; }

        /// <summary>
        /// 印刷終了ページ
        /// </summary>
        public int PrintEndPage { get; set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtPrintTargetPageInfo()
        {
            // Both ends start at int.MinValue until set; a single page is stored with start and
            // end equal.
            PrintStartPage = int.MinValue;
            PrintEndPage = int.MinValue;
        }

        /// <summary>
        /// 表示の際の文字列を取得します。
        /// </summary>
        /// <returns>表示用文字列</returns>
        public override string ToString()
        {
            // Example: a start of 1 and an end of 3 give " PrintStartPage : 1 PrintEndPage : 3".
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" PrintStartPage : ").Append(this.PrintStartPage);
            stringBuilder.Append(" PrintEndPage : ").Append(this.PrintEndPage);
            return stringBuilder.ToString();
        }
    }
}
