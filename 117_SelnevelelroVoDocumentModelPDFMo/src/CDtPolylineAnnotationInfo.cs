namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// polylineアノテーション情報.
    /// </summary>
    public class CDtPolylineAnnotationInfo : CDtAbstractAnnotationInfo
    {
        /// <summary>
        /// 線情報.
        /// </summary>
        private CDtPDFLineInfo m_lineInfo;

        /// <summary>
        /// Gets or sets 始点.
        /// </summary>
        public Point StartPoint
        {
            // All line properties below forward to m_lineInfo, which the constructor creates and
            // this class never replaces. Setting them here changes what PDFLineInfo exposes.
            get { return this.m_lineInfo.StartPoint; }
            set { this.m_lineInfo.StartPoint = value; }
        }

        /// <summary>
        /// Gets or sets 終点.
        /// </summary>
        public Point EndPoint
        {
            get { return this.m_lineInfo.EndPoint; }
            set { this.m_lineInfo.EndPoint = value; }
        }

        /// <summary>
        /// Gets or sets 線の幅.
        /// </summary>
        public double LineWidth
        {
            get { return this.m_lineInfo.LineWidth; }
            set { this.m_lineInfo.LineWidth = value; }
        }

        /// <summary>
        /// Gets or sets 線の線の色.
        /// </summary>
        public int LineStrokeColor24Bit
        {
            // Stroke and fill colours are separate 24-bit ints. The matching transparency values
            // are TransLineStroke and TransLineFill.
            get { return this.m_lineInfo.LineStrokeColor24Bit; }
            set { this.m_lineInfo.LineStrokeColor24Bit = value; }
        }

        /// <summary>
        /// Gets or sets 線の塗りの色.
        /// </summary>
        public int LineFillColor24Bit
        {
            get { return this.m_lineInfo.LineFillColor24Bit; }
            set { this.m_lineInfo.LineFillColor24Bit = value; }
        }

        /// <summary>
        /// Gets or sets 線のstroke部の透過度.
        /// </summary>
        public double TransLineStroke
        {
            get { return this.m_lineInfo.TransLineStroke; }
            set { this.m_lineInfo.TransLineStroke = value; }
        }

        /// <summary>
        /// Gets or sets 線のFill部の透過度.
        /// </summary>
        public double TransLineFill
        {
            get { return this.m_lineInfo.TransLineFill; }
            set { this.m_lineInfo.TransLineFill = value; }
        }

        /// <summary>
        /// Gets or sets 線のタイプ.
        /// </summary>
        public LineTypes LineStyle
        {
            get { return this.m_lineInfo.LineStyle; }
            set { this.m_lineInfo.LineStyle = value; }
        }

        /// <summary>
        /// Gets or sets LineStartPointStyle.
        /// </summary>
        public LineEndTypes LineStartPointStyle
        {
            // The start-point and end-point styles are set independently, so an arrow can be drawn
            // on one end only.
            get { return this.m_lineInfo.LineStartPointStyle; }
            set { this.m_lineInfo.LineStartPointStyle = value; }
        }

        /// <summary>
        /// Gets or sets LineEndPointStyle.
        /// </summary>
        public LineEndTypes LineEndPointStyle
        {
            get { return this.m_lineInfo.LineEndPointStyle; }
            set { this.m_lineInfo.LineEndPointStyle = value; }
        }

        /// <summary>
        /// Gets or sets ArrowUnitLength.
        /// </summary>
        public double ArrowUnitLength
        {
            // ArrowUnitLength and CircleUnitRadius are passed through unchanged. This class does
            // not check their range.
            get { return this.m_lineInfo.ArrowUnitLength; }
            set { this.m_lineInfo.ArrowUnitLength = value; }
        }

        /// <summary>
        /// Gets or sets CircleUnitRadius.
        /// </summary>
        public double CircleUnitRadius
        {
            get { return this.m_lineInfo.CircleUnitRadius; }
            set { this.m_lineInfo.CircleUnitRadius = value; }
        }

        /// <summary>
        /// Gets or sets EnablePathStateType.
        /// </summary>
        public EnablePathStateType EnablePathStateType
        {
            get { return this.m_lineInfo.EnablePathStateType; }
            set { this.m_lineInfo.EnablePathStateType = value; }
        }

        /// <summary>
        /// Gets 始点と終点の座標を入れるリスト.
        /// </summary>
        public IList<Point> VerticesPositions { get; private set; }

        /// <summary>
        /// Gets or sets true:比較対象により新を決める方法、false:エディタの有無によって新を決める方法.
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// Gets 線情報プロパティ.
        /// </summary>
        public CDtPDFLineInfo PDFLineInfo
        {
            // Exposes the same line info that every forwarding property reads and writes.
            get { return this.m_lineInfo; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPolylineAnnotationInfo"/> class.
        /// Polylineの新規生成パラメータ
        /// </summary>
        public CDtPolylineAnnotationInfo()
            : base(AnnotationTypes.Polyline)
        {
            // Must be created first, because every forwarding property reads the field without a
            // null check.
            this.m_lineInfo = new CDtPDFLineInfo();
            // VerticesPositions is a separate list. Nothing in this class keeps it in step with
            // StartPoint and EndPoint, so code that changes one must update the other.
            this.VerticesPositions = new List<Point>();
            // New annotations default to true, the comparison-target way of deciding which version
            // is newer.
            this.IsLastEditedAnnotationEditor = true;
        }

        /// <summary>
        /// プロパティの一覧を連結した文字列を返す.
        /// </summary>
        /// <returns>返り値.</returns>
        public override string ToString()
        {
            // Appends the line info and the vertex list through their own ToString.
            StringBuilder body = new StringBuilder();
            body.Append("Base : ").Append(base.ToString());
            body.Append(" CDtPDFLineInfo : ").Append(this.m_lineInfo);
            body.Append(" VerticesPositions : ").Append(this.VerticesPositions);
            body.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);
            return body.ToString();
        }
    }
}
