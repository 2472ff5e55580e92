/*
 * Holds the outer rectangle, 24-bit color and transparency of one Optional Content line rendered
 * by the PDF wrapper. The constructor sets the defaults, and ToString gives a one-line text form.
 */
using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    ///PDF WrapperサービスがレンダリングするOptional Contentの情報を扱うクラス
    /// </summary>
    public class CDtTextOptionalLineInfo
    {

        #region Properties

        /// <summary>
        /// Optional Contentの外枠矩形を取得/設定する
        /// </summary>
        public Rect OuterRectangle { get; set; }

        /// <summary>
        /// 色の24bit値を取得/設定する
        /// </summary>
        public int Color24bit { get; set; }

        /// <summary>
        /// Optional Contentの不透明度を示す値を取得/設定する。
        /// </summary>
        public double Transparency { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// 規定値で初期化されたインスタンスを初期化する。
        /// </summary>
        public CDtTextOptionalLineInfo()
        {

            // Rect.Empty is WPF's empty rectangle, with IsEmpty true and a negative-infinity size,
            // so an unset outer rectangle can be told apart from a real one at (0,0).
            this.OuterRectangle = Rect.Empty;
            this.Color24bit = 0;
            this.Transparency = 0;

        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// 本クラスの内容を文字列に出力する
        /// </summary>
        /// <returns>本クラスの内容</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // Values are formatted with the current culture and come after the full type name that
            // object.ToString returns.
            buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", OuterRectangle: {0}", this.OuterRectangle);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Color24bit: {0}", this.Color24bit);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Transparency: {0}", this.Transparency);
            return buffer.ToString();
        }

        #endregion Methods
    }
}
