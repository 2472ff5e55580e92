/*
 * Holds the options passed to CDtPrintDocument.Print; Print reads only ImageResolution from them
 * and copies it into the printing-info record.
 */
namespace Selnevel.elroVo.Binder.Output
{
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// プリンティングオプション
    /// </summary>
    public class CDtPrintingOption
    {
        #region プロパティ

        /// <summary>
        /// 注釈を出力するかどうか
        /// </summary>
        public bool AnnotationOption { get; set; }

        /// <summary>
        /// イメージ印刷時の解像度(0は既定値)
        /// </summary>
        public int ImageResolution { get; set; }

        /// <summary>
        /// ページ外の注釈を出力するかどうか
        /// </summary>
        public bool IsOutputOutsidePageAnnoation { get; set; }

        #endregion

        /// <summary>
        /// インスタンスの情報を文字列型で返します。
        /// </summary>
        /// <returns>インスタンス情報の文字列</returns>
        public override string ToString()
        {
            // Puts all three properties on one line for diagnostic output, such as the argument
            // logged when Print starts.
            StringBuilder result = new StringBuilder();
            result.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            result.AppendFormat(CultureInfo.CurrentCulture, ", AnnotationOption: {0}", this.AnnotationOption);
            result.AppendFormat(CultureInfo.CurrentCulture, ", ImageResolution: {0}", this.ImageResolution);
            result.AppendFormat(CultureInfo.CurrentCulture, ", IsOutputOutsidePageAnnoation: {0}", this.IsOutputOutsidePageAnnoation);
            return result.ToString();
        }
    }
}
