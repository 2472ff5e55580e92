/*
 * Holds a mutable horizontal and vertical resolution pair that the image source returns for a
 * page; ToString formats both values with the current culture for log output.
 */
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal
{
    /// <summary>
    /// 画像解像度クラス
    /// </summary>
    public class CDtImageResolution
    {
        public double X { get; set; }
        public double Y { get; set; }

        public CDtImageResolution(double i_x, double i_y)
        {
            X = i_x;
            Y = i_y;
        }

        /// <summary>
        /// ログ出力用
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                           "X", X,
                                           "Y", Y);
        }
    }
}
