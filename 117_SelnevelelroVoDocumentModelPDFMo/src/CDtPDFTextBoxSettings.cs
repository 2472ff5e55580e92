/*
 * Holds the text of a TextBox annotation with its font settings and culture, and the border's dash
 * pattern and thickness in PDF coordinates. BorderPattern is read-only from outside and can be
 * replaced only as a whole, through SetBorderPattern, which keeps the caller's list itself rather
 * than a copy.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// TextBoxアノテーションが保持する文字テキスト情報を扱うクラス
    /// </summary>
    public class CDtPDFTextBoxSettings
    {
        /// <summary>
        /// 文字テキストを取得/設定する
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// TextBoxアノテーションが保持する文字テキストのフォント情報
        /// </summary>
        public CDtPDFTextBoxFontSettings TextFontSettings { get; set; }

        /// <summary>
        /// 文字テキストの言語情報を取得/設定する 
        /// </summary>
        public CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// TextBoxアノテーションが保持する枠線のパターンを取得する
        /// PDF座標
        /// </summary>
        public IList<double> BorderPattern { get; private set; }

        /// <summary>
        /// TextBoxアノテーションが保持する枠線の太さ(ポイント単位)を取得/設定する
        /// PDF座標
        /// </summary>
        public double BorderThickness { get; set; }

        /// <summary>
        /// The culture starts as null rather than a default culture, so readers see null until one
        /// is set; the border pattern starts as an empty list and the thickness as 0.
        /// </summary>
        public CDtPDFTextBoxSettings()
        {
            this.BorderPattern = new List<double>();
            this.Text = string.Empty;
            this.TextFontSettings = new CDtPDFTextBoxFontSettings();
            this.CultureInfo = null;
            this.BorderThickness = 0;
        }

        /// <summary>
        /// BorderPatternを設定する
        /// </summary>
        /// <param name="i_borderPattern">BorderPattern</param>
        public void SetBorderPattern(IList<double> i_borderPattern)
        {
            // 参照渡し
            this.BorderPattern = i_borderPattern;
        }

        /// <summary>
        /// CDtTextBoxSettingsクラスが保持するプロパティ名称と値を文字列形式で返す
        /// </summary>
        /// <returns>CDtTextBoxSettingsクラスのテキスト表示</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // CultureInfo here names the type, since CurrentCulture is static. A null CultureInfo
            // property, or a null BorderPattern after SetBorderPattern(null), prints as empty
            // text.
            buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", TextFontSettings: {0}", this.TextFontSettings);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", CultureInfo: {0}", this.CultureInfo);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", BorderPattern: {0}", this.BorderPattern);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", BorderThickness: {0}", this.BorderThickness);

            return buffer.ToString();
        }
    }
}
