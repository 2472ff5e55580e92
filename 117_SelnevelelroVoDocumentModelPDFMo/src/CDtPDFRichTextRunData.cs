/*
 * Holds one formatting run: a piece of text and the font settings that apply to it.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Rich Textのパラグラフ内のテキストの書式単位を扱うクラス
    /// </summary>
    public class CDtPDFRichTextRunData
    {
        /// <summary>
        /// テキストの書式単位のテキストを取得/設定する
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// テキストの書式単位のフォント情報を扱うオブジェクトへのアクセッサを取得する 
        /// </summary>
        public CDtPDFFontSettings FontSettings { get; private set; }

        /// <summary>
        /// 既定値で初期化されたインスタンスを初期化する
        /// </summary>
        public CDtPDFRichTextRunData()
        {
            this.Text = string.Empty;
            // FontSettings can be set only here, so each run owns its own settings object and
            // callers change it in place; Text starts empty rather than null.
            this.FontSettings = new CDtPDFFontSettings();
        }
        /// <summary>
        /// 文字テキストの各項目の名称及び値をテキスト形式で返す
        /// </summary>
        /// <returns>CDtPDFRichTextRunDataの文字テキスト</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // The leading Base part is object.ToString, which is the full type name.
            buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", FontSettings: {0}", this.FontSettings);

            return buffer.ToString();
        }
    }
}
