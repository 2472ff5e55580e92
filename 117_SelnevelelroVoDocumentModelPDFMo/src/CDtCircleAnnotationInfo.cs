/*
 * Models an enclosing-shape annotation whose drawing settings live in one owned
 * CDtPDFCircumFigureInfo. Every shape property forwards to that object, and PDFFigureInfo returns
 * the same object, so both routes read and write one shared set of values. The constructor creates
 * the figure and marks the annotation as last edited, and ToString combines the base fields with
 * the figure's own text.
 */
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtCircleAnnotationInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtCircleAnnotationInfo : CDtAbstractAnnotationInfo
    {
        #region Private

        /// <summary>
        /// 円周図形インスタンス
        /// </summary>
        private CDtPDFCircumFigureInfo m_circumFigureInfo = null;

        #endregion
        #region Public

        /// <summary>
        /// 囲みアノテーションの囲み図形の種別を取得、設定します。
        /// </summary>
        public StampBoxTypes CircumFigureType
        {
            get
            {
                // Forwards to the figure object. With no assignment it reads back the figure's
                // initial value, None.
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
                // The border style is stored on the figure and starts as LineTypes.None.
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
                // The border width is stored in the figure's LineWidth and reads back as
                // double.MinValue until it is assigned.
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
                // Colours are plain ints passed through unchanged. They start at int.MinValue, so
                // no colour is implied until one is set.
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
                // Transparencies likewise start at double.MinValue, and no range is enforced on
                // the way in.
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
                // The path state is the figure's own, and it starts as None.
                return this.m_circumFigureInfo.EnablePathStateType;
            }

            set
            {
                this.m_circumFigureInfo.EnablePathStateType = value;
            }
        }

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
                // Returns the owned instance itself, so changes made through it show up in the
                // forwarding properties above.
                return this.m_circumFigureInfo;
            }
        }
        #endregion

        #region Method (Public)
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_appAnnotationType">アノテーション種別</param>
        public CDtCircleAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // The figure is created here, before any forwarding property can run; every one of
            // them dereferences it.
            this.m_circumFigureInfo = new CDtPDFCircumFigureInfo();
            this.IsLastEditedAnnotationEditor = true;
        }

        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder status = new StringBuilder();
            status.Append("Base : ").Append(base.ToString());

            // The figure's ToString supplies all eight of its labelled values.
            status.Append(" CDtPDFCircumFigureInfo : ").Append(this.m_circumFigureInfo);
            status.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);

            return status.ToString();
        }
        #endregion
        #endregion
    }
}
