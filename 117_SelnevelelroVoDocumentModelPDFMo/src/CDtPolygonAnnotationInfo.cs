namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// polygonアノテーション情報.
    /// </summary>
    public class CDtPolygonAnnotationInfo : CDtAbstractAnnotationInfo
    {
        #region フィールド

        /// <summary>
        /// 円形図形情報.
        /// </summary>
        private CDtPDFCircumFigureInfo m_circumFigureInfo;
        #endregion

        #region プロパティ

        /// <summary>
        /// Gets or sets BorderlineStyle.
        /// </summary>
        public LineTypes BorderlineStyle
        {
            // Every styling property below only forwards to m_circumFigureInfo. The constructor
            // creates it and this class never replaces it, so the setters change the same state
            // that PDFFigureInfo exposes.
            get { return this.m_circumFigureInfo.BorderlineStyle; }
            set { this.m_circumFigureInfo.BorderlineStyle = value; }
        }

        /// <summary>
        /// Gets or sets BorderlineWidth.
        /// </summary>
        public double BorderlineWidth
        {
            get { return this.m_circumFigureInfo.LineWidth; }
            set { this.m_circumFigureInfo.LineWidth = value; }
        }

        /// <summary>
        /// Gets or sets FillColor24Bit.
        /// </summary>
        public int FillColor24Bit
        {
            // Colours are held as int values with 24 bits of colour. Transparency values are kept
            // separately in TransFill and TransStroke.
            get { return this.m_circumFigureInfo.FillColor24Bit; }
            set { this.m_circumFigureInfo.FillColor24Bit = value; }
        }

        /// <summary>
        /// Gets or sets StrokeColor24Bit.
        /// </summary>
        public int StrokeColor24Bit
        {
            get { return this.m_circumFigureInfo.StrokeColor24Bit; }
            set { this.m_circumFigureInfo.StrokeColor24Bit = value; }
        }

        /// <summary>
        /// Gets or sets TransFill.
        /// </summary>
        public double TransFill
        {
            get { return this.m_circumFigureInfo.TransFill; }
            set { this.m_circumFigureInfo.TransFill = value; }
        }

        /// <summary>
        /// Gets or sets TransStroke.
        /// </summary>
        public double TransStroke
        {
            get { return this.m_circumFigureInfo.TransStroke; }
            set { this.m_circumFigureInfo.TransStroke = value; }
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
        /// Gets 座標のリストを取得.
        /// </summary>
        public IList<Point> VerticesPositions { get; private set; }

        /// <summary>
        /// Gets or sets true:比較対象により新を決める方法、false:エディタの有無によって新を決める方法.
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// Gets 円形図形情報.
        /// </summary>
        public CDtPDFCircumFigureInfo PDFFigureInfo
        {
            // Gives callers direct access to the figure settings that back the forwarding
            // properties above.
            get { return this.m_circumFigureInfo; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPolygonAnnotationInfo"/> class.
        /// Polygonの新規生成パラメータ
        /// </summary>
        public CDtPolygonAnnotationInfo()
            : base(AnnotationTypes.Polygon)
        {
            // Must run before any forwarding property is used, because those properties read the
            // field without a null check.
            this.m_circumFigureInfo = new CDtPDFCircumFigureInfo();
            // The setter is private, so the vertices are only changed through this list.
            this.VerticesPositions = new List<Point>();
            // New annotations default to true, the comparison-target way of deciding which version
            // is newer.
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
            // Both the figure info and the vertex list are appended through their own ToString.
            StringBuilder body = new StringBuilder();
            body.Append("Base : ").Append(base.ToString());
            body.Append(" CDtPDFCircumFigureInfo : ").Append(this.m_circumFigureInfo);
            body.Append(" VerticesPositions : ").Append(this.VerticesPositions);
            body.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);
            return body.ToString();
        }
        #endregion
    }
}
