/*
 * Models a stamp annotation. Image and logo properties forward to a CDtPDFImageInfo and figure
 * properties forward to a CDtPDFCircumFigureInfo, while text, rotation, areas, date settings, ID
 * and display style are stored directly. The constructor creates both helpers and a
 * CDtPDFTextStampInfo, sets the rotation to 0 about the origin, and starts ClipRect as Rect.Empty.
 * It creates CDtDateDetailSettings only for the three date-stamp annotation types and leaves it
 * null for every other type. Code that reads DateDetailSettings has to allow for null unless it
 * knows the annotation type.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// スタンプ注釈情報
    /// </summary>
    public class CDtStampAnnotationInfo : CDtAbstractAnnotationInfo
    {
        /// <summary>画像クラスのインスタンス</summary>
        CDtPDFImageInfo m_imageInfo;

        /// <summary>幾何学インスタンス</summary>
        CDtPDFCircumFigureInfo m_circumFigureInfo;

        #region プロパティ
        /// <summary>
        /// スタンプメニュー表示に対応したスタンプの表示形態 (デフォルト : None)
        /// </summary>
        public DtStampStyles StampStyle
        {
            get;
            set;
        }

        /// <summary>
        /// スタンプとして扱う文字列情報
        /// </summary>
        public CDtPDFTextStampInfo PDFTextStampInfo
        {
            // This can be replaced, including with null. The constructor starts it with a new
            // CDtPDFTextStampInfo.
            get;
            set;
        }

        #region CDtPDFImageInfo

        /// <summary>
        /// ロゴファイルパスのプロパティ
        /// </summary>
        public string LogoFilePath
        {
            get
            {
                return m_imageInfo.LogoFilePath;
            }
            set
            {
                m_imageInfo.LogoFilePath = value;
            }
        }

        /// <summary>
        /// 読み取り専用 有無のプロパティ
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return m_imageInfo.ReadOnly;
            }
            set
            {
                m_imageInfo.ReadOnly = value;
            }
        }

        /// <summary>
        /// ロゴメモリのプロパティ
        /// </summary>
        public byte[] LogoMemory
        {
            get
            {
                // LogoMemory and LogoKind, like LogoFilePath and ReadOnly, are held only by the
                // image helper. The getter returns whatever the helper returns.
                return m_imageInfo.LogoMemory;
            }
            set
            {
                m_imageInfo.LogoMemory = value;
            }
        }

        /// <summary>
        /// ロゴ種別のプロパティ。
        /// </summary>
        public DtLogoKinds LogoKind
        {
            get
            {
                return m_imageInfo.LogoKind;
            }
            set
            {
                m_imageInfo.LogoKind = value;
            }
        }

        #endregion CDtPDFImageInfo end

        #region CDtPDFCircumFigureInfo

        /// <summary>
        /// 幾何学図形種別のプロパティ。
        /// </summary>
        public StampBoxTypes CircumFigureType
        {
            get
            {
                // Each figure property forwards to the circum-figure helper, which is created in
                // the constructor and never replaced.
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
                // BorderlineWidth is stored in the helper as LineWidth.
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
        #endregion CDtPDFCircumFigureInfo end


        /// <summary>
        /// 回転の角度のプロパティ
        /// </summary>
        public Double RotateAngle
        {
            get;
            set;
        }

        /// <summary>
        /// 回転点のプロパティ
        /// </summary>
        public Point RotatePoint
        {
            get;
            set;
        }

        /// <summary>
        /// 元のエリアのプロパティ
        /// </summary>
        public Rect OriginalRect
        {
            // The constructor never sets this, so it stays default(Rect), a zero-size rect at the
            // origin. That is distinct from Rect.Empty, which ClipRect starts with.
            get;
            set;
        }

        /// <summary>
        /// クリップ表示エリア情報のプロパティ
        /// </summary>
        public Rect ClipRect
        {
            get;
            set;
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
        /// 日付の詳細情報のプロパティ
        /// </summary>
        public CDtDateDetailSettings DateDetailSettings
        {
            // This is null for any annotation type other than the three date-stamp types handled
            // in the constructor.
            get;
            set;
        }
        /// <summary>
        /// Document Toolsアプリケーション内で一意となるIDです。
        /// </summary>
        public string StampID
        {
            get;
            set;
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// 指定した注釈種別でインスタンスを初期化します。
        /// </summary>
        /// <param name="i_appAnnotationType">注釈種別</param>
        public CDtStampAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // Both helpers must exist before any forwarding property is used, since every accessor
            // dereferences them.
            this.m_imageInfo = new CDtPDFImageInfo();
            this.m_circumFigureInfo = new CDtPDFCircumFigureInfo();
            this.PDFTextStampInfo = new CDtPDFTextStampInfo();
            this.IsLastEditedAnnotationEditor = true;

            // 角度の初期化
            this.RotateAngle = 0;
            // new Point() is (0, 0), so a new stamp rotates about the origin at an angle of 0.
            this.RotatePoint = new Point();
            // Rect.Empty reports IsEmpty as true, while a zero-size rect at the origin does not.
            // This lets an unset clip area be told apart from one that was assigned.
            this.ClipRect = Rect.Empty;

            //日付設定情報を設定する。
            switch (i_appAnnotationType)
            {
                // 日付スタンプ
                case AnnotationTypes.DateStamp:
                // 横書き書式指定日付印
                case AnnotationTypes.HorizontalTextStampV410:
                // 縦書き書式指定日付印
                case AnnotationTypes.VerticalTextStampV410:
                    // Only these three types get a settings object, and each instance gets its own
                    // new one.
                    this.DateDetailSettings = new CDtDateDetailSettings();
                    break;
                // その他の場合 は日付印情報クラスは利用しない。
                default:
                    // Any other annotation type leaves DateDetailSettings null.
                    this.DateDetailSettings = null;
                    break;
            }

            // StampID starts as an empty string rather than null, so string calls on it work until
            // a caller assigns null.
            this.StampID = string.Empty;

            // スタンプの表示形態
            this.StampStyle = DtStampStyles.None;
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

            sb.Append("Base : ").Append(base.ToString());
            sb.Append(" CDtPDFImageInfo : ").Append(this.m_imageInfo);
            sb.Append(" CDtPDFCircumFigureInfo : ").Append(this.m_circumFigureInfo);
            sb.Append(" PDFTextStampInfo : ").Append(this.PDFTextStampInfo);

            sb.Append(" IsLastEditedAnnotationEditor : ").Append(this.IsLastEditedAnnotationEditor);
            // When DateDetailSettings is null, Append(object) adds nothing, so only the label is
            // printed.
            sb.Append(" DateDetailSettings:").Append(this.DateDetailSettings);
            sb.Append(" StampID:").Append(this.StampID);
            sb.Append(" StampStyle:").Append(this.StampStyle);

            return sb.ToString();
        }
        #endregion 公開メソッド
    }
}
