/*
 * Models a callout annotation: a text body with a leader line and a surrounding figure. The class
 * owns one CDtPDFLineInfo and one CDtPDFCircumFigureInfo, both created in the constructor. Most
 * properties read and write those two objects, so values set here are also visible through
 * PDFFigureInfo and in ToString. Setting any of the three line points also raises a matching flag,
 * which lets callers tell an assigned point from the line object's initial value. The remaining
 * state covers text editing: the rich text, the hit type, the caret index and whether the text
 * edit area is active.
 */
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtCalloutAnnotationInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtCalloutAnnotationInfo : CDtAbstractAnnotationInfo
    {
        #region Private

        /// <summary>
        /// 線図形インスタンス
        /// </summary>
        private CDtPDFLineInfo m_lineInfo = null;

        /// <summary>
        /// 円周図形インスタンス
        /// </summary>
        private CDtPDFCircumFigureInfo m_circumFigureInfo = null;
        #endregion

        #region Public

        /// <summary>
        /// Text
        /// </summary>
        public CDtPDFRichTextData RichTextData { get; set; }

        /// <summary>
        /// 直線の開始位置を取得、設定します。
        /// </summary>
        public Point StartPoint
        {
            // Reads straight through to the owned line object, and returns whatever that object
            // holds whether or not IsStartPointExist is set.
            get
            {
                return this.m_lineInfo.StartPoint;
            }

            set
            {
                this.m_lineInfo.StartPoint = value;
                // The flag is raised after the value is stored and is never lowered again, because
                // no member of this class resets it. It stays true even if a default point is
                // assigned later.
                this.IsStartPointExist = true;
            }
        }

        /// <summary>
        /// 直線の終端位置を取得、設定します。
        /// </summary>
        public Point EndPoint
        {
            get
            {
                // Reads through to the line object, like StartPoint.
                return this.m_lineInfo.EndPoint;
            }

            set
            {
                this.m_lineInfo.EndPoint = value;
                // Follows the StartPoint pattern: the value is stored first and then marked as
                // present.
                this.IsEndPointExist = true;
            }
        }

        /// <summary>
        /// 曲線の中間点座標を取得、設定します。
        /// NOTE:取得前に存在チェックプロパティで存在確認する
        /// </summary>
        public Point MidPoint
        {
            get
            {
                // Until the setter runs, this returns whatever value the line object was created
                // with, which is why IsMidPointExist has to be checked first.
                return this.m_lineInfo.MidPoint;
            }

            set
            {
                this.m_lineInfo.MidPoint = value;
                // The flag is raised only through this setter, so a midpoint stored directly on
                // the line object through another path leaves it false.
                this.IsMidPointExist = true;
            }
        }

        /// <summary>
        /// 線の太さを取得、設定します。
        /// </summary>
        public double LineWidth
        {
            get
            {
                // Width, colours, transparencies, line style, end markers, arrow length and circle
                // radius below all pass straight through to the line object, with no flag and no
                // check. Any range rule has to live in CDtPDFLineInfo or in the caller.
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
                // These are the leader line's colours. The figure's colours are the separate
                // FillColor24Bit and StrokeColor24Bit further down.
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
                // Line transparencies are kept apart from the figure's TransFill and TransStroke
                // and are stored in the line object.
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
                // This is the leader line's style. The figure's border style is BorderlineStyle
                // below, backed by the figure object.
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
                // Start and end markers are stored independently, and ArrowUnitLength and
                // CircleUnitRadius below set their size.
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
                return this.m_lineInfo.CircleUnitRadius;
            }

            set
            {
                this.m_lineInfo.CircleUnitRadius = value;
            }
        }

        /// <summary>
        /// StartPointの存在を取得します。
        /// </summary>
        public bool IsStartPointExist { get; private set; }

        /// <summary>
        /// MidPointの存在を取得します。
        /// </summary>
        public bool IsMidPointExist { get; private set; }

        /// <summary>
        /// EndPointの存在を取得します。
        /// </summary>
        public bool IsEndPointExist { get; private set; }

        /// <summary>
        /// 囲みアノテーションの囲み図形の種別を取得、設定します。
        /// </summary>
        public StampBoxTypes CircumFigureType
        {
            get
            {
                // From here on, the properties forward to the owned figure object. Its constructor
                // sets the numeric fields to MinValue, so reading them before assignment returns
                // MinValue rather than zero.
                return this.m_circumFigureInfo.CircumFigureType;
            }

            set
            {
                this.m_circumFigureInfo.CircumFigureType = value;
            }
        }

        /// <summary>
        /// 囲み図形の境界線のスタイルを取得、設定します。
        /// </summary>
        public LineTypes BorderlineStyle
        {
            get
            {
                return this.m_circumFigureInfo.BorderlineStyle;
            }

            set
            {
                this.m_circumFigureInfo.BorderlineStyle = value;
            }
        }

        /// <summary>
        /// 囲み図形の境界線の太さを取得、設定します。（単位：ドット）
        /// </summary>
        public double BorderlineWidth
        {
            get
            {
                // BorderlineWidth maps onto the figure's LineWidth, not onto the leader line's
                // LineWidth above, so the two widths are stored in different objects.
                return this.m_circumFigureInfo.LineWidth;
            }

            set
            {
                this.m_circumFigureInfo.LineWidth = value;
            }
        }

        /// <summary>
        /// 囲み図形の塗りつぶし（前景）の色を取得、設定します。
        /// </summary>
        public int FillColor24Bit
        {
            get
            {
                // The figure's fill colour starts at int.MinValue until it is assigned.
                return this.m_circumFigureInfo.FillColor24Bit;
            }

            set
            {
                this.m_circumFigureInfo.FillColor24Bit = value;
            }
        }

        /// <summary>
        /// 囲み図形の塗りつぶし（背景）の色を取得、設定します。
        /// </summary>
        public int StrokeColor24Bit
        {
            get
            {
                return this.m_circumFigureInfo.StrokeColor24Bit;
            }

            set
            {
                this.m_circumFigureInfo.StrokeColor24Bit = value;
            }
        }

        /// <summary>
        /// 囲み図形の塗りつぶし（前景）の透明度を取得、設定します。
        /// </summary>
        public double TransFill
        {
            get
            {
                // The figure's transparencies start at double.MinValue and are stored with no
                // range check.
                return this.m_circumFigureInfo.TransFill;
            }

            set
            {
                this.m_circumFigureInfo.TransFill = value;
            }
        }

        /// <summary>
        /// 囲み図形の塗りつぶし（背景）の透明度を取得、設定します。
        /// </summary>
        public double TransStroke
        {
            get
            {
                return this.m_circumFigureInfo.TransStroke;
            }

            set
            {
                this.m_circumFigureInfo.TransStroke = value;
            }
        }

        /// <summary>
        /// 囲み図形のパス状態(選択、塗りつぶし、輪郭線の有効）を取得、設定します。
        /// </summary>
        public EnablePathStateType EnablePathStateType
        {
            get
            {
                // Reads the figure's path state. The line object's own EnablePathStateType is not
                // forwarded by this class.
                return this.m_circumFigureInfo.EnablePathStateType;
            }

            set
            {
                this.m_circumFigureInfo.EnablePathStateType = value;
            }
        }

        /// <summary>
        /// 線矩形を取得、設定します。
        /// </summary>
        public Rect LineRect { get; set; }

        /// <summary>
        /// 入力文字制御用の種別を取得、設定します。
        /// </summary>
        public TextMemoType IsHitType { get; set; }

        /// <summary>
        /// テキスト編集範囲状態かどうかを取得、設定します。
        /// </summary>
        public bool IsHitTextEditArea { get; set; }

        /// <summary>
        /// キャレットの位置を取得、設定します。
        /// </summary>
        public int IsHitCaretIndex { get; set; }

        /// <summary>
        /// 最後に編集・移動したアノテーションとしてのフラグ
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// 円周図形情報
        /// </summary>
        public CDtPDFCircumFigureInfo PDFFigureInfo
        {
            get
            {
                // Returns the live figure object, not a copy, so a caller can change figure
                // settings through it just as through the forwarding properties.
                return this.m_circumFigureInfo;
            }
        }
        #endregion

        #region Method (Public)
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_appAnnotationType">アノテーション種別</param>
        public CDtCalloutAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // Both helper objects must exist before any forwarding property runs, because every
            // getter and setter dereferences them. The fields are private and never reassigned
            // after this point.
            this.m_lineInfo = new CDtPDFLineInfo();
            this.m_circumFigureInfo = new CDtPDFCircumFigureInfo();
            // Every point starts unmarked, and only the point setters raise these flags.
            this.IsStartPointExist = false;
            this.IsMidPointExist = false;
            this.IsEndPointExist = false;

            // Richテキスト
            this.RichTextData = new CDtPDFRichTextData();
            // Tags the text data with the same annotation kind as this object.
            this.RichTextData.AnnotationType = i_appAnnotationType;

            this.LineRect = new Rect();
            this.IsHitType = TextMemoType.None;
            this.IsHitTextEditArea = false;
            // -1 means no caret position, and the free-text class starts from the same value.
            this.IsHitCaretIndex = -1;
            // A new callout starts out flagged as the last edited annotation.
            this.IsLastEditedAnnotationEditor = true;
        }

        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Each part follows its label, and a null member appends nothing after its label. The
            // TextboxFontName label is appended with no value after it.
            StringBuilder status = new StringBuilder();
            status.Append("Base : ").Append(base.ToString());
            status.Append(" RichTextData : ").Append(this.RichTextData);

            // The line and figure objects contribute their own ToString output, so the figure part
            // appears as its labelled list of eight values.
            status.Append(" CDtPDFLineInfo : ").Append(this.m_lineInfo);
            status.Append(" CDtPDFCircumFigureInfo : ").Append(this.m_circumFigureInfo);
            
            status.Append(" TextboxFontName : ");
            status.Append(" IsHitType : ").Append(this.IsHitType);
            status.Append(" IsHitTextEditArea : ").Append(this.IsHitTextEditArea);
            status.Append(" IsHitCaretIndex : ").Append(this.IsHitCaretIndex);
            status.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);

            return status.ToString();
        }
        #endregion
        #endregion
    }
}
