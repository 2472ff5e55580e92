/*
 * Holds a pair of corner radii, X and Y, for a rounded rectangle. Because the setters are private,
 * the values can only be set through the constructors, and the default is 0 for both.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>矩形の角丸半径のモデルです。</summary>
    public class CDtSquareRadius
    {
        #region プロパティ

        /// <summary>空のインスタンスを取得します</summary>
        public static CDtSquareRadius Empty
        {
           get
            {
#pragma warning disable 1591
                // Each read of Empty builds a new instance with both radii 0. Two Empty values are
                // therefore different references, and a reference comparison between them is
                // false.
                return new CDtSquareRadius();
#pragma warning restore 1591
            }
        }

        /// <summary>
        /// X軸の半径値
        /// </summary>
        public Double X { get; private set; }

        /// <summary>
        /// Y軸の半径値
        /// </summary>
        public Double Y { get; private set; }

        #endregion

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtSquareRadius()
        {
            this.X = 0;
            this.Y = 0;
        }

        /// <summary>
        /// 指定したX半径、Y半径でCDtSquareRadiusクラスを初期化します。
        /// </summary>
        /// <param name="i_x">x半径</param>
        /// <param name="i_y">y半径</param>
        public CDtSquareRadius(Double i_x, Double i_y)
        {
            this.X = i_x;
            this.Y = i_y;
        }

        /// <summary>
        /// フォーマットした文字列を取得します。
        /// </summary>
        /// <returns>フォーマットした文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The text begins with a comma. base.ToString() here is object's, which gives the full
            // type name.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", X: {0}", this.X);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Y: {0}", this.Y);

            return sb.ToString();
        }
    }
}
