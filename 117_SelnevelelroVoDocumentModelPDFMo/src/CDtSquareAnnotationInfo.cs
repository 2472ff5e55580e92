/*
 * Models a geometric-figure annotation. Figure type, border style and width, fill and stroke
 * colors, their transparencies and the path state all forward to one CDtPDFCircumFigureInfo that
 * the constructor creates. PDFFigureInfo hands out that same helper object, so changes made
 * through it and through the forwarding properties affect the same values.
 * IsLastEditedAnnotationEditor is the only value stored here, and it starts as true.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 幾何学図形アノテーションの情報
    /// </summary>
    public class CDtSquareAnnotationInfo : CDtAbstractAnnotationInfo
    {
        // 幾何学図形インスタンス
        private CDtPDFCircumFigureInfo m_circumFigureInfo;

        #region プロパティ
        /// <summary>
        /// 幾何学図形種別のプロパティ。
        /// </summary>
        public StampBoxTypes CircumFigureType
        {
            get
            {
                // Each forwarding accessor reads or writes the helper directly. The helper is
                // created in the constructor and never replaced, so it is always present.
                return m_circumFigureInfo.CircumFigureType;
            }
            set
            {
                m_circumFigureInfo.CircumFigureType = value;
            }
        }

        /// <summary>
        /// 境界線スタイル種別のプロパティ
        /// </summary>
        public LineTypes BorderlineStyle
        {
            get
            {
                return m_circumFigureInfo.BorderlineStyle;
            }
            set
            {
                m_circumFigureInfo.BorderlineStyle = value;
            }
        }

        /// <summary>
        /// 幾何学図形の太さのプロパティ
        /// </summary>
        public Double BorderlineWidth
        {
            get
            {
                // BorderlineWidth is stored in the helper under the name LineWidth, so both names
                // refer to one value.
                return m_circumFigureInfo.LineWidth;
            }
            set
            {
                m_circumFigureInfo.LineWidth = value;
            }
        }

        /// <summary>
        /// 塗りつぶし色のプロパティ
        /// </summary>
        public int FillColor24Bit
        {
            get
            {
                return m_circumFigureInfo.FillColor24Bit;
            }
            set
            {
                m_circumFigureInfo.FillColor24Bit = value;
            }
        }

        /// <summary>
        /// 線の色のプロパティ
        /// </summary>
        public int StrokeColor24Bit
        {
            get
            {
                return m_circumFigureInfo.StrokeColor24Bit;
            }
            set
            {
                m_circumFigureInfo.StrokeColor24Bit = value;
            }
        }

        /// <summary>
        /// 塗りつぶしの透明度のプロパティ
        /// </summary>
        public Double TransFill
        {
            get
            {
                return m_circumFigureInfo.TransFill;
            }
            set
            {
                m_circumFigureInfo.TransFill = value;
            }
        }

        /// <summary>
        /// 線の透明度のプロパティ
        /// </summary>
        public Double TransStroke
        {
            get
            {
                return m_circumFigureInfo.TransStroke;
            }
            set
            {
                m_circumFigureInfo.TransStroke = value;
            }
        }

        /// <summary>
        /// 遷移状態の編集値プロパティ
        /// </summary>
        public EnablePathStateType EnablePathStateType
        {
            get
            {
                // The property has the same name as its enum type, EnablePathStateType, and simply
                // forwards to the helper's member of that name.
                return m_circumFigureInfo.EnablePathStateType;
            }
            set
            {
                m_circumFigureInfo.EnablePathStateType = value;
            }
        }

        /// <summary>
        /// 最終注釈編集のプロパティ
        /// </summary>
        public bool IsLastEditedAnnotationEditor
        {
            get;
            set;
        }

        /// <summary>
        /// PDF図形情報
        /// </summary>
        public CDtPDFCircumFigureInfo PDFFigureInfo
        {
            // Returns the live helper rather than a copy. With no setter, callers can change its
            // contents but cannot swap it for another object.
            get
            {
                return this.m_circumFigureInfo;
            }
        }
        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// 指定した注釈種別でインスタンスを初期化します。
        /// </summary>
        /// <param name="i_appAnnotationType">注釈種別</param>
        public CDtSquareAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // This must run before any forwarding property is used, since each one dereferences
            // m_circumFigureInfo.
            this.m_circumFigureInfo = new CDtPDFCircumFigureInfo();
            // Every new instance starts as the last-edited annotation. Callers clear the flag when
            // needed.
            this.IsLastEditedAnnotationEditor = true;
        }
        #endregion コンストラクタ

        #region 公開メソッド
        /// <summary>
        /// 文字列化テキストを取得します
        /// </summary>
        /// <returns>文字列化テキスト</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // StringBuilder.Append with an object calls its ToString. Each later label starts with
            // a space to separate it from the previous value.
            sb.Append("Base : ").Append(base.ToString());
            sb.Append(" CDtPDFCircumFigureInfo : ").Append(this.m_circumFigureInfo);
            sb.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);

            return sb.ToString();
        }
        #endregion 公開メソッド
   }
}
