using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Text stamp textbox information class
    /// </summary>
    public class CDtTextStampTextBoxInfo
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the text rect.
        /// </summary>
        /// <value>The text rect.</value>
        public Rect TextRect { get; set; }

        /// <summary>
        /// Gets or sets the vertical text position gap.
        /// </summary>
        /// <value>The vertical text position gap.</value>
        public double VerticalTextPositionGap { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTextStampTextBoxInfo" /> class.
        /// </summary>
        public CDtTextStampTextBoxInfo()
        {
            // Text starts empty rather than null. TextRect is a zero-size rect at the origin, not
            // Rect.Empty, so its IsEmpty is false.
            this.Text = string.Empty;
            this.TextRect = new Rect();
            this.VerticalTextPositionGap = 0;
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The type name from object.ToString() leads; values use the current culture.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", Text);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", TextRect: {0}", TextRect);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", VerticalTextPositionGap: {0}", VerticalTextPositionGap);
            return sb.ToString();
        }
    }
}
