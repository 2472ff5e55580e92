/*
 * Holds the geometry and style of a line annotation: start, end and mid points, width, stroke and
 * fill colors with their transparencies, line style, the style of each line end, arrow and circle
 * unit sizes, and a path state. The constructor sets every width, color and transparency to its
 * type's MinValue rather than zero, every enum to None and every point to (0,0). Only
 * ArrowUnitLength and CircleUnitRadius get usable starting values, 5.0 and 1.5, from the private
 * static defaults. ToString joins every property into one line of debug text.
 */
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 直線アノテーション情報格納分クラス
    /// </summary>
    public class CDtPDFLineInfo
    {
        /// <summary>
        /// 表示位置を取得・設定します。
        /// </summary>
        public Point StartPoint { get; set; }
        /// <summary>
        /// 表示位置を取得・設定します。
        /// </summary>
        public Point EndPoint { get; set; }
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
        public int LineFillColor24Bit { get; set; }
        /// <summary>
        /// 線色透明度を取得・設定します。
        /// </summary>
        public double TransLineStroke { get; set; }
        /// <summary>
        /// 塗色透明度を取得・設定します。
        /// </summary>
        public double TransLineFill { get; set; }
        /// <summary>
        /// 線スタイルを取得・設定します。
        /// </summary>
        public LineTypes LineStyle { get; set; }
        /// <summary>
        /// 始点の線端指定取得・設定します。
        /// </summary>
        public LineEndTypes LineStartPointStyle { get; set; }
        /// <summary>
        /// 終点の線端指定を取得・設定
        /// </summary>
        public LineEndTypes LineEndPointStyle { get; set; }
        /// <summary>
        /// 矢印アノテーションの表示単位長を取得・設定します。
        /// </summary>
        public double ArrowUnitLength { get; set; }
        /// <summary>
        /// 円形アノテーションの表示単位半径を取得・設定します。
        /// </summary>
        public double CircleUnitRadius { get; set; }
        /// <summary>
        /// 線中点を取得・する
        /// </summary>
        /// <remarks>ペンモード(A2タブ・A3タブ)で円描画後にアノテーションメニューを実行すると使用される</remarks>
        public Point MidPoint { get; set; }
        /// <summary>
        /// 取得・設定
        /// </summary>
        public EnablePathStateType EnablePathStateType { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtPDFLineInfo()
        {
            //表示位置
            this.StartPoint = new Point();
            // Both points are assigned (0,0) again further down, so these first assignments do not
            // change the end state.
            this.EndPoint = new Point();
            //線幅
            this.LineWidth = double.MinValue;
            // Stroke color starts at int.MinValue, which is negative and so lies outside the 0 to
            // 0xFFFFFF range of any 24-bit color; the fill color below uses the same starting
            // value.
            this.LineStrokeColor24Bit = int.MinValue;
            //塗色
            this.LineFillColor24Bit = int.MinValue;
            //線色透明度
            this.TransLineStroke = double.MinValue;
            // 塗色透明度
            this.TransLineFill = double.MinValue;
            //線種
            this.LineStyle = LineTypes.None;
            // 始点の線端指定
            this.LineStartPointStyle = LineEndTypes.None;
            // 終点の線端指定
            this.LineEndPointStyle = LineEndTypes.None;
            // 矢印アノテーションの表示単位長
            this.ArrowUnitLength = DEFAULT_ARROW_UNIT_LENGTH;
            // 円形アノテーションの表示単位半径
            this.CircleUnitRadius = DEFAULT_CIRCLE_UNIT_RADIUS;
            // 始点
            this.StartPoint = new Point();
            // 線中点
            this.MidPoint = new Point();
            // 終点
            this.EndPoint = new Point();
            // ペンモード(A2タブ・A3タブ)で円描画後の
            // アノテーションメニューで使用するパス状態
            this.EnablePathStateType = EnablePathStateType.None;
        }
        /// <summary>
        /// 直線アノテーション情報を文字列に変換して返す
        /// </summary>
        /// <returns>直線アノテーション情報</returns>
        public override string ToString()
        {
            // Each label is appended with its value in declaration order. Doubles and points go
            // through StringBuilder.Append and so are formatted in the current culture.
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            value.Append("StartPoint : ").Append(StartPoint);
            value.Append(" EndPoint : ").Append(EndPoint);
            value.Append(" LineWidth : ").Append(LineWidth);
            value.Append("LineStrokeColor24Bit : ").Append(LineStrokeColor24Bit);
            value.Append(" LineFillColor24Bit : ").Append(LineFillColor24Bit);
            value.Append(" TransLineStroke : ").Append(TransLineStroke);
            value.Append("TransLineFill : ").Append(TransLineFill);
            value.Append(" LineStyle : ").Append(LineStyle);
            value.Append(" LineStartPointStyle : ").Append(LineStartPointStyle);
            value.Append("LineEndPointStyle : ").Append(LineEndPointStyle);
            // Unless a caller changes them, these two show the static defaults 5 and 1.5, the only
            // values here that do not start at a MinValue or None.
            value.Append(" ArrowUnitLength : ").Append(ArrowUnitLength);
            value.Append(" CircleUnitRadius : ").Append(CircleUnitRadius);
            value.Append(" MidPoint : ").Append(MidPoint);
            value.Append(" EnablePathStateType : ").Append(EnablePathStateType);
            return value.ToString();
        }
        /// <summary>
        /// 矢印アノテーションの表示単位長の初期値
        /// </summary>
        private static double DEFAULT_ARROW_UNIT_LENGTH = 5.0;
        /// <summary>
        /// 円形アノテーションの表示単位半径の初期値
        /// </summary>
        private static double DEFAULT_CIRCLE_UNIT_RADIUS = 1.5;
    }
}
