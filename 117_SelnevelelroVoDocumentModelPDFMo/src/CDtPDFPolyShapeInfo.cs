/*
 * Holds the style and vertex list of a polyline or polygon annotation: width, stroke and fill
 * colors with their transparencies, line style and whether the figure is closed. The constructor
 * runs between paired logger start and end calls and sets widths, colors and transparencies to
 * their type's MinValue. It also sets the style to None, creates an empty vertex list and marks
 * the figure closed.
 */
using Selnevel.iW.Common.Library.Log;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// ポリライン系アノテーション情報格納クラス
    /// 　表示線色
    /// 　表示塗色
    /// 　表示線種
    /// </summary>
    public class CDtPDFPolyShapeInfo
    {
        #region << Const >>

        /// <summary>
        /// ログ出力用のクラス文字列
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPDFPolyShapeInfo";

        #endregion << Const >>

        /// <summary>
        /// 線幅を取得・設定します。
        /// </summary>
        public double LineWidth { get; set; }

        /// <summary>
        /// 線色を取得・設定します。
        /// </summary>
        public int LineStrokeColor24Bit { get; set; }

        /// <summary>
        /// 塗色を取得・設定します。
        /// </summary>
        public int FillColor24Bit { get; set; }

        /// <summary>
        /// 線色の透明度[-1.0-1.0]を取得・設定します。
        /// </summary>
        public double TransStroke { get; set; }

        /// <summary>
        /// 塗色の透明度[-1.0-1.0]を取得・設定します。
        /// </summary>
        public double TransFill { get; set; }

        /// <summary>
        /// 線種を取得・設定します。
        /// </summary>
        public LineTypes LineStyle { get; set; }

        /// <summary>
        /// 頂点群を取得・設定します。
        /// </summary>
        public IList<Point> VerticesPositions { get; private set; }

        /// <summary>
        /// 閉じた図形化を取得・設定します。
        /// </summary>
        public bool IsClosedFigure { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFPolyShapeInfo()
        {
            try
            {
                // The start entry is paired with the end entry in the finally block, so the end is
                // logged even if an assignment throws.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    null,
                    new object[0]);
                this.LineWidth = double.MinValue;
                this.LineStrokeColor24Bit = int.MinValue;
                this.FillColor24Bit = int.MinValue;
                this.TransStroke = double.MinValue;
                this.TransFill = double.MinValue;
                this.LineStyle = LineTypes.None;
                // The list is created only here and its setter is private, so callers add vertices
                // to this same instance instead of replacing it.
                this.VerticesPositions = new List<Point>();
                // New shapes start closed; a caller must set false explicitly for an open
                // polyline.
                this.IsClosedFigure = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    null,
                    new object[0]);
            }
        }

        /// <summary>
        /// デバッグ用の文字列情報
        /// </summary>
        /// <returns>クラスプロパティ情報が含まれる文字列</returns>
        public override string ToString()
        {
            // Formats only the base object's ToString under the label "Base"; none of this class's
            // properties appear in the result.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, "Base", base.ToString());
        }
    }
}
