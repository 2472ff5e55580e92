/*
 * A plain settings record for an enclosing figure: its type, border style and width, two colours,
 * two transparencies and a path state. The annotation classes each own one and forward their shape
 * properties to it. The constructor sets each enum to None and each number to its type's MinValue,
 * and ToString prints all eight values on one line.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtPDFCircumFigureInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtPDFCircumFigureInfo
    {
        #region Public

        /// <summary>
        /// 囲み図形の種別を取得、設定します。
        /// </summary>
        public StampBoxTypes CircumFigureType { get; set; }

        /// <summary>
        /// 囲み図形の境界線のスタイルを取得、設定します。
        /// </summary>
        public LineTypes BorderlineStyle { get; set; }

        /// <summary>
        /// 囲み図形の境界線の太さを取得、設定します。（単位：ドット）
        /// </summary>
        public double LineWidth { get; set; }

        /// <summary>
        /// 囲み図形の塗りつぶし（前景）の色を取得、設定します。
        /// </summary>
        public int FillColor24Bit { get; set; }

        /// <summary>
        /// 囲み図形の塗りつぶし（背景）の色を取得、設定します。
        /// </summary>
        public int StrokeColor24Bit { get; set; }

        /// <summary>
        /// 囲み図形の塗りつぶし（前景）の透明度を取得、設定します。
        /// </summary>
        public double TransFill { get; set; }

        /// <summary>
        /// 囲み図形の塗りつぶし（背景）の透明度を取得、設定します。
        /// </summary>
        public double TransStroke { get; set; }

        /// <summary>
        /// 囲み図形のパス状態(選択、塗りつぶし、輪郭線の有効）を取得、設定します。
        /// </summary>
        public EnablePathStateType EnablePathStateType { get; set; }
        #endregion

        #region Method (Public)

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFCircumFigureInfo()
        {
            // Each enum starts at None.
            this.CircumFigureType = StampBoxTypes.None;
            this.BorderlineStyle = LineTypes.None;
            // The numeric fields start at MinValue rather than 0, so an assigned 0, such as a zero
            // transparency, can be told apart from a field that was never set.
            this.LineWidth = double.MinValue;
            this.FillColor24Bit = int.MinValue;
            this.StrokeColor24Bit = int.MinValue;
            this.TransFill = double.MinValue;
            this.TransStroke = double.MinValue;
            this.EnablePathStateType = EnablePathStateType.None;
        }
        #endregion
        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder content = new StringBuilder();

            // Placeholders {0} to {7} match the eight arguments below by position, and the width
            // appears under the label LineWidthPt in the output.
            content.Append("CircumFigureType : {0} ");
            content.Append("BorderlineStyle : {1} ");
            content.Append("LineWidthPt : {2} ");
            content.Append("FillColor24Bit : {3} ");
            content.Append("StrokeColor24Bit : {4} ");
            content.Append("TransFill : {5} ");
            content.Append("TransStroke : {6} ");
            content.Append("EnablePathStateType : {7} ");

            // Formatting uses the current culture. An unset int prints as -2147483648, and an
            // unset double prints as a large negative number in exponent form.
            return string.Format(
                                CultureInfo.CurrentCulture,
                                content.ToString(),
                                this.CircumFigureType,
                                this.BorderlineStyle,
                                this.LineWidth,
                                this.FillColor24Bit,
                                this.StrokeColor24Bit,
                                this.TransFill,
                                this.TransStroke,
                                this.EnablePathStateType);
        }
        #endregion
        #endregion
    }
}
