/*
 * Models a straight-line annotation whose geometry and style live in one owned CDtPDFLineInfo.
 * Every property except the last-edited flag forwards to that object, and PDFLineInfo hands out
 * the same instance, so either route sees the same values. Unlike the callout class, setting a
 * point here raises no presence flag. This class also exposes the line object's own path state,
 * since it has no figure.
 */
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtLineAnnotationInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtLineAnnotationInfo : CDtAbstractAnnotationInfo
    {
        /// <summary>
        /// 線図形インスタンス
        /// </summary>
        private CDtPDFLineInfo m_lineInfo = null;

        /// <summary>
        /// 直線の開始位置を取得、設定します。
        /// </summary>
        public Point StartPoint
        {
            get
            {
                // Forwards straight to the line object. No presence flag is kept, so this class
                // cannot tell an assigned point from the initial one.
                return this.m_lineInfo.StartPoint;
            }

            set
            {
                // Stores the point directly on the line object, with no flag and no check.
                this.m_lineInfo.StartPoint = value;
            }
        }

        /// <summary>
        /// 直線の終端位置を取得、設定します。
        /// </summary>
        public Point EndPoint
        {
            get
            {
                return this.m_lineInfo.EndPoint;
            }

            set
            {
                // Stores the end point the same way as the start point.
                this.m_lineInfo.EndPoint = value;
            }
        }

        /// <summary>
        /// 線の太さを取得、設定します。
        /// </summary>
        public double LineWidth
        {
            get
            {
                // The width passes through unchanged, so any limit is up to the line object or the
                // caller.
                return this.m_lineInfo.LineWidth;
            }

            set
            {
                this.m_lineInfo.LineWidth = value;
            }
        }

        /// <summary>
        /// 線の色を取得、設定します。
        /// </summary>
        public int LineStrokeColor24Bit
        {
            get
            {
                // Stroke and fill colours are plain ints forwarded unchanged.
                return this.m_lineInfo.LineStrokeColor24Bit;
            }

            set
            {
                this.m_lineInfo.LineStrokeColor24Bit = value;
            }
        }

        /// <summary>
        /// 線の塗りつぶしの色を取得、設定します。
        /// </summary>
        public int LineFillColor24Bit
        {
            get
            {
                return this.m_lineInfo.LineFillColor24Bit;
            }

            set
            {
                this.m_lineInfo.LineFillColor24Bit = value;
            }
        }

        /// <summary>
        /// 線の塗りつぶし（前景）の透明度を取得、設定します。
        /// </summary>
        public double TransLineStroke
        {
            get
            {
                // Transparencies are forwarded with no range check.
                return this.m_lineInfo.TransLineStroke;
            }

            set
            {
                this.m_lineInfo.TransLineStroke = value;
            }
        }

        /// <summary>
        /// 線の塗りつぶし（背景）の透明度を取得、設定します。
        /// </summary>
        public double TransLineFill
        {
            get
            {
                return this.m_lineInfo.TransLineFill;
            }

            set
            {
                this.m_lineInfo.TransLineFill = value;
            }
        }

        /// <summary>
        /// 線引きの線種類を取得、設定します。
        /// </summary>
        public LineTypes LineStyle
        {
            get
            {
                // The line style is forwarded; the end markers below are separate values.
                return this.m_lineInfo.LineStyle;
            }

            set
            {
                this.m_lineInfo.LineStyle = value;
            }
        }

        /// <summary>
        /// 線引きの始点記号を取得、設定します。
        /// </summary>
        public LineEndTypes LineStartPointStyle
        {
            get
            {
                // Start and end markers are stored independently of each other.
                return this.m_lineInfo.LineStartPointStyle;
            }

            set
            {
                this.m_lineInfo.LineStartPointStyle = value;
            }
        }

        /// <summary>
        /// 線引きの終点記号を取得、設定します。
        /// </summary>
        public LineEndTypes LineEndPointStyle
        {
            get
            {
                return this.m_lineInfo.LineEndPointStyle;
            }

            set
            {
                this.m_lineInfo.LineEndPointStyle = value;
            }
        }

        /// <summary>
        /// 始点、終点家つきがありの線引きの矢印単位長を取得、設定します。
        /// </summary>
        public double ArrowUnitLength
        {
            get
            {
                // The arrow length sizes arrow-type end markers and is forwarded unchanged.
                return this.m_lineInfo.ArrowUnitLength;
            }

            set
            {
                this.m_lineInfo.ArrowUnitLength = value;
            }
        }

        /// <summary>
        /// 始点、終点記号が円の線引きの円単位半径を取得、設定します。
        /// </summary>
        public double CircleUnitRadius
        {
            get
            {
                // The circle radius sizes circle-type end markers and is forwarded unchanged.
                return this.m_lineInfo.CircleUnitRadius;
            }

            set
            {
                this.m_lineInfo.CircleUnitRadius = value;
            }
        }

        /// <summary>
        /// 線図形のパス状態(選択、塗りつぶし、輪郭線の有効）を取得、設定します。
        /// </summary>
        public EnablePathStateType EnablePathStateType
        {
            get
            {
                // Here the path state comes from the line object itself, because this class owns
                // no figure.
                return this.m_lineInfo.EnablePathStateType;
            }

            set
            {
                this.m_lineInfo.EnablePathStateType = value;
            }
        }

        /// <summary>
        /// 最後に編集・移動したアノテーションとしてのフラグ
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// 線図形情報
        /// </summary>
        public CDtPDFLineInfo PDFLineInfo
        {
            get
            {
                // Returns the owned instance itself, so edits made through it show up in every
                // forwarding property.
                return this.m_lineInfo;
            }
        }

        #region Method (Public)
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_appAnnotationType">アノテーション種別</param>
        public CDtLineAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // The line object is created before any forwarding property can run, since each getter
            // and setter dereferences it.
            this.m_lineInfo = new CDtPDFLineInfo();
            // A new line starts out flagged as the last edited annotation.
            this.IsLastEditedAnnotationEditor = true;
        }

        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder status = new StringBuilder();
            status.Append("Base : ").Append(base.ToString());

            // The line object's own ToString supplies its values after the base text.
            status.Append(" CDtPDFLineInfo : ").Append(this.m_lineInfo);
            status.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);

            return status.ToString();
        }
        #endregion
    }
}
