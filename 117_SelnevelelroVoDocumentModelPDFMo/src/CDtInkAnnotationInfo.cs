/*
 * Describes an ink annotation as a list of pen strokes plus line drawing attributes. Every line
 * attribute property reads and writes through one CDtPDFCircumFigureInfo instance that the
 * constructor creates. PDFFigureInfo hands out that same instance, so a change made through either
 * path is seen by the other. The stroke list belongs to the annotation and can be filled in place
 * but not replaced. ToString flattens the strokes and the attributes into one diagnostic string.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Globalization;
    using System.Text;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Inkアノテーション情報.
    /// </summary>
    public class CDtInkAnnotationInfo : CDtAbstractAnnotationInfo
    {
        #region フィールド

        /// <summary>
        /// 円形図形情報.
        /// </summary>
        private CDtPDFCircumFigureInfo m_circumFigureInfo;
        #endregion

        #region プロパティ

        /// <summary>
        /// Gets or sets Width.
        /// </summary>
        public double LineWidth
        {
            // Nothing is cached here: LineWidth is always the figure info's current value, and
            // setting it changes the figure info directly.
            get { return this.m_circumFigureInfo.LineWidth; }
            set { this.m_circumFigureInfo.LineWidth = value; }
        }

        /// <summary>
        /// Gets or sets 線の色.
        /// </summary>
        public int LineStrokeColor24Bit
        {
            // The 24-bit colour is stored as the figure info's StrokeColor24Bit.
            get { return this.m_circumFigureInfo.StrokeColor24Bit; }
            set { this.m_circumFigureInfo.StrokeColor24Bit = value; }
        }

        /// <summary>
        /// Gets or sets Fill部の透過度.
        /// </summary>
        public double TransLineFill
        {
            get { return this.m_circumFigureInfo.TransFill; }
            set { this.m_circumFigureInfo.TransFill = value; }
        }

        /// <summary>
        /// Gets or sets Stroke部の透過度.
        /// </summary>
        public double TransLineStroke
        {
            get { return this.m_circumFigureInfo.TransStroke; }
            set { this.m_circumFigureInfo.TransStroke = value; }
        }

        /// <summary>
        /// Gets or sets 線のタイプ.
        /// </summary>
        public LineTypes LineStyle
        {
            // LineStyle is the figure info's BorderlineStyle under another name.
            get { return this.m_circumFigureInfo.BorderlineStyle; }
            set { this.m_circumFigureInfo.BorderlineStyle = value; }
        }

        /// <summary>
        /// Gets or sets EnablePathStateType.
        /// </summary>
        public EnablePathStateType EnablePathStateType
        {
            get { return this.m_circumFigureInfo.EnablePathStateType; }
            set { this.m_circumFigureInfo.EnablePathStateType = value; }
        }

        /// <summary>
        /// Gets Inkパス情報のリスト.
        /// </summary>
        public IList<CDtInkStroke> InkStrokes { get; private set; }

        /// <summary>
        /// Gets or sets true:比較対象により新を決める方法、false:エディタの有無によって新を決める方法.
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// Gets 円形図形情報.
        /// </summary>
        public CDtPDFCircumFigureInfo PDFFigureInfo
        {
            get { return this.m_circumFigureInfo; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInkAnnotationInfo"/> class.
        /// </summary>
        public CDtInkAnnotationInfo()
            : base(AnnotationTypes.Ink)
        {
            // Must run before any property is touched, because every delegating property would
            // otherwise throw NullReferenceException; the field is not reassigned anywhere else in
            // this class.
            this.m_circumFigureInfo = new CDtPDFCircumFigureInfo();
            // Starts empty, and because the setter is private, callers add strokes to this list
            // rather than supplying their own.
            this.InkStrokes = new List<CDtInkStroke>();
            // New instances start in the comparison-based mode of deciding which annotation is
            // newer.
            this.IsLastEditedAnnotationEditor = true;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// プロパティの一覧を連結した文字列を返す.
        /// </summary>
        /// <returns>返り値.</returns>
        public override string ToString()
        {
            StringBuilder inkStrokesString = new StringBuilder();
            // If the list were null, StringBuilder.Append(object) with null appends nothing, so
            // the strokes part comes out empty instead of throwing.
            if (this.InkStrokes == null)
            {
                inkStrokesString.Append(this.InkStrokes);
            }
            else
            {
                // Each stroke's own text is followed by a comma, so two strokes give "s1,s2," with
                // a trailing comma.
                foreach (var item in this.InkStrokes)
                {
                    inkStrokesString.Append(item.ToString());
                    inkStrokesString.Append(",");
                }
            }

            // Passes alternating name/value pairs to the formatter, with the flattened stroke text
            // standing in for the list itself. PDFFigureInfo is included as well, even though the
            // individual attributes above already read from it.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base",
                base.ToString(),
                "LineWidth",
                this.LineWidth,
                "LineStrokeColor24Bit",
                this.LineStrokeColor24Bit,
                "TransLineFill",
                this.TransLineFill,
                "TransLineStroke",
                this.TransLineStroke,
                "LineStyle",
                this.LineStyle,
                "EnablePathStateType",
                this.EnablePathStateType,
                "InkStrokes",
                inkStrokesString,
                "IsLastEditedAnnotationEditor",
                this.IsLastEditedAnnotationEditor,
                "PDFFigureInfo",
                this.PDFFigureInfo);
        }
        #endregion
    }
}
