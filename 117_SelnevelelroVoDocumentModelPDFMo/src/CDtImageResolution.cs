/*
 * Holds an image resolution as separate X and Y values, set by the constructor and still writable
 * afterwards; ToString formats them as name/value pairs.
 */
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 画像解像度情報クラス
    /// </summary>
    public class CDtImageResolution
    {
        #region public methods

        /// <summary>
        /// 画像解像度X
        /// </summary>
        /// <param name="i_x">画像解像度X</param>
        /// <param name="i_y">画像解像度Y</param>
        public CDtImageResolution(double i_x, double i_y)
        {
            // Values are stored as given with no range check, so a zero or negative resolution
            // passes through unchanged.
            X = i_x;
            Y = i_y;
        }

        /// <summary>
        /// 画像解像度X
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// 画像解像度Y
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Names and values alternate in the argument list passed to the shared formatter.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "X",
                X,
                "Y",
                Y
                );
        }
        #endregion public methods
    }
}
