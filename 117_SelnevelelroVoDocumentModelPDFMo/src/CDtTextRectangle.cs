/*
 * Pairs a text string with the rectangle it occupies, kept as four separate doubles so each value
 * can be set on its own. An instance can be built empty or from a WPF Rect, copied with Clone, and
 * printed for display.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtTextRectangle : ICloneable
    {
        /// <summary>
        ///   文字列を取得・設定します。
        /// </summary>
        /// <value>
        /// 列文字列
        /// </value>
        public string Text { get; set; }

        /// <summary>
        ///   Ｘ位置を取得・設定します。
        /// </summary>
        /// <value>
        ///   Ｘ位置
        /// </value>
        public double X { get; set; }

        /// <summary>
        ///   Ｙ位置を取得・設定します。
        /// </summary>
        /// <value>
        ///   Ｙ位置
        /// </value>
        public double Y { get; set; }

        /// <summary>
        ///   幅を取得・設定します。
        /// </summary>
        /// <value>
        ///   幅
        /// </value>
        public double Width { get; set; }

        /// <summary>
        ///   高さを取得・設定します。
        /// </summary>
        /// <value>
        ///   高さ
        /// </value>
        public double Height { get; set; }

        /// <summary>
        ///   文字列矩形を初期化します。
        /// </summary>
        public CDtTextRectangle()
        {
            // An empty instance has empty text rather than null, sits at the origin and has zero
            // size.
            this.Text = string.Empty;
            this.X = 0.0d;
            this.Y = 0.0d;
            this.Width = 0.0d;
            this.Height = 0.0d;
        }

        /// <summary>
        ///   文字列矩形を初期化します。
        /// </summary>
        /// <param name="i_text">文字列。</param>
        /// <param name="i_textRect">文字列の矩形。</param>
        public CDtTextRectangle(string i_text, Rect i_textRect)
        {
            this.Text = i_text;
            // The Rect is copied field by field; passing Rect.Empty gives X and Y of positive
            // infinity and Width and Height of negative infinity.
            this.X = i_textRect.X;
            this.Y = i_textRect.Y;
            this.Width = i_textRect.Width;
            this.Height = i_textRect.Height;
        }

        /// <summary>
        ///   オブジェクトのシャローコピーを作成します。
        /// </summary>
        /// <returns>オブジェクトのシャローコピー。</returns>
        public object Clone()
        {
            // All members are a string and doubles, so the shallow copy is fully independent of
            // the original.
            return this.MemberwiseClone() as CDtTextRectangle;
        }

        /// <summary>
        ///   フォーマットした文字列を返します。
        /// </summary>
        /// <returns>フォーマットした文字列。</returns>
        public override string ToString()
        {
            // Numbers use the current culture, so 1.5 may print as 1,5; for example "Text:A;
            // X:1.5; Y:2; Width:10; Height:4".
            return new StringBuilder().Append("Text:")
                .Append(this.Text)
                .Append("; X:")
                .Append(this.X.ToString(CultureInfo.CurrentCulture))
                .Append("; Y:")
                .Append(this.Y.ToString(CultureInfo.CurrentCulture))
                .Append("; Width:")
                .Append(this.Width.ToString(CultureInfo.CurrentCulture))
                .Append("; Height:")
                .Append(this.Height.ToString(CultureInfo.CurrentCulture))
                .ToString();
        }
    }
}
