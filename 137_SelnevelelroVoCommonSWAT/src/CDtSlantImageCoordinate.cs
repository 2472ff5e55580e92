/*
 * Stores one image rectangle from a slant result as six integers: top-left corner, size and
 * centre. The result XML analyzer fills two of these for each slant result. ToString and Clone let
 * the enclosing CDtSlantResultData log and deep-copy them.
 */
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 傾き情報の画像の座標を格納します。
    /// </summary>
    public class CDtSlantImageCoordinate
    {
        /// <summary>
        /// 傾き情報の画像の左上X座標を取得、設定します。
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// 傾き情報の画像の左上Y座標を取得、設定します。
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// 傾き情報の画像の幅を取得、設定します。
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 傾き情報の画像の高さを取得、設定します。
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 傾き情報の画像の中心X座標を取得、設定します。
        /// </summary>
        public int CenterX { get; set; }

        /// <summary>
        /// 傾き情報の画像の中心Y座標を取得、設定します。
        /// </summary>
        public int CenterY { get; set; }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtSlantImageCoordinate()
        {
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Prints all six values after the base text, so a logged slant result shows both
            // rectangles in full.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "X", this.X,
                "Y", this.Y,
                "Width", this.Width,
                "Height", this.Height,
                "CenterX", this.CenterX,
                "CenterY", this.CenterY);
        }

        /// <summary>
        /// 現在のオブジェクトの複製を返します。
        /// </summary>
        /// <returns>複製後のオブジェクト。</returns>
        public virtual object Clone()
        {
            // Builds a new instance with all six values copied; it holds only ints, so the copy
            // shares nothing with the original.
            return new CDtSlantImageCoordinate()
            {
                X = this.X,
                Y = this.Y,
                Width = this.Width,
                Height = this.Height,
                CenterX = this.CenterX,
                CenterY = this.CenterY
            };
        }
    }
}
