/*
 * Represents one paragraph of rich text: an alignment, a line height in points and an ordered list
 * of runs whose texts make up the paragraph text. The run list is created once in the constructor
 * and filled in place by callers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Rich Textのパラグラフ単位の情報を扱うクラス
    /// </summary>
    public class CDtPDFRichTextParagraphData
    {
        /// <summary>
        /// パラグラフテキストを取得する
        /// RunDataListに含まれるRun要素も含む
        /// </summary>
        public string Text
        {
            get
            {
                var buffer = new StringBuilder();

                // Run texts are joined in list order with no separator. A run whose Text is null
                // adds nothing, since StringBuilder.Append ignores a null string, so runs "A",
                // null and "B" give "AB".
                if (this.RunDataList != null)
                {
                    foreach (CDtPDFRichTextRunData runData in this.RunDataList)
                    {
                        buffer.Append(runData.Text);
                    }
                }

                return buffer.ToString();
            }
        }
        /// <summary>
        /// パラグラフの水平方向テキスト位置を取得/設定する
        /// DtHorizontalAlignment.Noneの時は、パラグラフの水平方向テキスト位置を含まない
        /// </summary>
        public DtHorizontalAlignment Alignment { get; set; }
        /// <summary>
        /// テキスト行の高さを取得/設定する値(point)
        /// 0の時は、テキスト行の高さを含まない
        /// </summary>
        public double LineHeight { get; set; }
        /// <summary>
        /// 文字テキストの書式情報単位(RunData)の情報リストへのアクセッサを取得する
        /// </summary>
        public IList<CDtPDFRichTextRunData> RunDataList { get; private set; }

        /// <summary>
        /// 既定値で初期化されたインスタンスを初期化する
        /// </summary>
        public CDtPDFRichTextParagraphData()
        {
            // These defaults mean no alignment and no line height are carried until a caller sets
            // them.
            this.Alignment = DtHorizontalAlignment.None;
            this.LineHeight = 0.0d;
            this.RunDataList = new List<CDtPDFRichTextRunData>();
        }
        /// <summary>
        /// 文字テキストの各項目の名称及び値をテキスト形式で返す
        /// </summary>
        /// <returns>CDtPDFRichTextParagraphDataの文字テキスト</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // Each call rebuilds Text from the runs, so the cost grows with the number of runs.
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Alignment: {0}", this.Alignment);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", LineHeight: {0}", this.LineHeight);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", RunDataList: {0}", this.RunDataList);

            return buffer.ToString();
        }
    }
}
