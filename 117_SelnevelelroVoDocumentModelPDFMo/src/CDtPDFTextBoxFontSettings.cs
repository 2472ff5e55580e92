/*
 * Extends the font settings with the WPF FontFamily, FontWeight, FontStyle and FontStretch values
 * that text boxes use. Construction runs the base default constructor first and then sets the four
 * style flags to false. ToString appends the WPF values after the base text.
 */
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtPDFTextBoxFontSettings.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtPDFTextBoxFontSettings : CDtPDFFontSettings
    {
        #region Public
        /// <summary>
        /// フォントファミリーを取得、設定します。
        /// </summary>
        public FontFamily FontFamily { get; set; }

        /// <summary>
        /// フォントの太さを取得、設定します。
        /// </summary>
        public FontWeight FontWeight { get; set; }

        /// <summary>
        /// フォントの傾斜を取得、設定します。
        /// </summary>
        public FontStyle FontStyle { get; set; }

        /// <summary>
        /// フォントの幅(配置)を取得、設定します。
        /// </summary>
        public FontStretch FontStretch { get; set; }
        #endregion
        #region Method (Public)

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFTextBoxFontSettings()
        {
            // The base default constructor has already run, giving an empty name and zero size and
            // colour. FontFamily is left null and the three struct properties keep their default
            // values until assigned, and the base Clone carries none of them.
            this.IsBold = false;
            this.IsItalic = false;
            this.IsUnderline = false;
            this.IsStrikethrough = false;
        }
        #endregion
        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // base.ToString() already begins with its own "Base:" label and type name, so the
            // output holds two nested Base labels before the WPF values.
            status.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            status.AppendFormat(CultureInfo.CurrentCulture, ", FontFamily: {0}", this.FontFamily);
            status.AppendFormat(CultureInfo.CurrentCulture, ", FontWeight: {0}", this.FontWeight);
            status.AppendFormat(CultureInfo.CurrentCulture, ", FontStyle: {0}", this.FontStyle);
            status.AppendFormat(CultureInfo.CurrentCulture, ", FontStretch: {0}", this.FontStretch);

            return status.ToString();
        }
        #endregion
        #endregion
    }
}
