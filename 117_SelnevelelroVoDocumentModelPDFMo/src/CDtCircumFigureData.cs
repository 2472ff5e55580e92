/*
 * Carries the drawing style of an ellipse or rectangle: which of the two shapes, line type and
 * width, fill and line colours as integers, and separate opacities for fill and stroke. Every
 * member is an auto-property with no validation, so a new instance holds enum defaults and zeros,
 * including zero opacity, until the caller sets it.
 */
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 楕円・四角形情報クラス
    /// </summary>
    public class CDtCircumFigureData
    {
        #region public methods

        /// <summary>
        /// 楕円・四角形種別
        /// </summary>
        public DtCircumFigureType CircumFigureType { get; set; }

        /// <summary>
        /// 線種
        /// </summary>
        public DtLineType LineType { get; set; }

        /// <summary>
        /// 線の太さ
        /// </summary>
        public double LineWidth { get; set; }

        /// <summary>
        /// 塗り潰し色
        /// </summary>
        public int FillColor24Bit { get; set; }

        /// <summary>
        /// 線色
        /// </summary>
        public int LineColor { get; set; }

        /// <summary>
        /// 透明度・塗潰し
        /// </summary>
        public double OpactiyFill { get; set; }

        /// <summary>
        /// 透明度・線
        /// </summary>
        public double OpactiyStroke { get; set; }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Every property is listed in declaration order and formatted with the current
            // culture, so the decimal separator in LineWidth and the opacities follows the user's
            // locale.
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "CircumFigureType:{0}, LineType:{1}, LineWidth:{2}, FillColor24Bit:{3}, LineColor:{4}, OpactiyFill:{5}, OpactiyStroke:{6}",
                    CircumFigureType, LineType, LineWidth, FillColor24Bit, LineColor, OpactiyFill, OpactiyStroke);
        }
        #endregion public methods
    }
}
