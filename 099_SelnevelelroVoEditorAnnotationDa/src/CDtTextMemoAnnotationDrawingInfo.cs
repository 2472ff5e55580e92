/*
 * Holds the drawing and editing state of a text memo annotation. This covers a text box with its
 * position, current and pre-edit size and rich text settings, and a leader line with its bounding
 * values, start, bend and end points and a start-end shape. It also covers the mouse hit area and
 * the caret and selection state used during text editing. Most members are plain stored values.
 * The exception is StartLineType, whose setter calls into the start-end shape settings when the
 * type changes, so the constructor must create those settings before anything sets that type.
 */
using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// テキストメモアノテーションの描画情報クラス。
    /// アノテーションの描画情報(Model)部を扱う。
    /// </summary>
    public sealed class CDtTextMemoAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo, IDtTextEditableAnnotationDrawingInfo
    {
        /// <summary>文字列</summary>
        private string _text;

        /// <summary>BOXの左上座標x</summary>
        private double _boxX;

        /// <summary>BOXの左上座標y</summary>
        private double _boxY;

        /// <summary>BOXの幅</summary>
        private double _boxWidth;

        /// <summary>BOXの高さ</summary>
        private double _boxHeight;

        /// <summary>BOXの編集前の幅</summary>
        private double _boxOriginalWidth;

        /// <summary>BOXの編集前の高さ</summary>
        private double _boxOriginalHeight;

        /// <summary>BOX内の文字列の見た目に関する情報</summary>
        private CDtRichTextInfo _richtextSettings;

        /// <summary>ラインの左上原点x</summary>
        private double _lineX;

        /// <summary>ラインの左上原点y</summary>
        private double _lineY;

        /// <summary>ラインの横幅</summary>
        private double _lineWidth;

        /// <summary>ラインの縦高さ</summary>
        private double _lineHeight;

        /// <summary>始点側の引出し線終点形状タイプ</summary>
        private LineEndTypes _startLineType;

        /// <summary>始点側の引出し線終点形状情報</summary>
        private CDtEndPointPropertySettings _startLinePointSettings;

        /// <summary>始点座標</summary>
        private Point _startLinePoint;

        /// <summary>屈折点座標</summary>
        private Point _refractionPoint;

        /// <summary>終点座標（BOXに近い方の座標）</summary>
        private Point _endLinePoint;

        /// <summary>マウス位置情報</summary>
        private TextMemoType _isHitType;

        /// <summary>
        /// 文字列
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }

            set
            {
                // Stored independently of RichTextInfo; nothing here copies this text into the
                // rich text data or back.
                this._text = value;
            }
        }

        /// <summary>
        /// BOXの左上座標x
        /// </summary>
        public double BoxX
        {
            get
            {
                return this._boxX;
            }

            set
            {
                this._boxX = value;
            }
        }

        /// <summary>
        /// BOXの左上座標y
        /// </summary>
        public double BoxY
        {
            get
            {
                return this._boxY;
            }

            set
            {
                this._boxY = value;
            }
        }

        /// <summary>
        /// BOXの横幅
        /// </summary>
        public double BoxWidth
        {
            get
            {
                return this._boxWidth;
            }

            set
            {
                this._boxWidth = value;
            }
        }

        /// <summary>
        /// BOXの縦高さ
        /// </summary>
        public double BoxHeight
        {
            get
            {
                return this._boxHeight;
            }

            set
            {
                this._boxHeight = value;
            }
        }

        /// <summary>
        /// BOXの編集前の横幅
        /// </summary>
        public double BoxOriginalWidth
        {
            get
            {
                // The pre-edit box size is kept next to the current size. Changing BoxWidth or
                // BoxHeight leaves it as it was, and the reverse also holds.
                return this._boxOriginalWidth;
            }

            set
            {
                this._boxOriginalWidth = value;
            }
        }

        /// <summary>
        /// BOXの編集前の縦高さ
        /// </summary>
        public double BoxOriginalHeight
        {
            get
            {
                return this._boxOriginalHeight;
            }

            set
            {
                this._boxOriginalHeight = value;
            }
        }

        /// <summary>
        /// BOX内の文字列の見た目に関する情報
        /// </summary>
        public CDtRichTextInfo RichTextInfo
        {
            // Starts null. Unlike the text annotation class, Text here does not depend on it, so
            // Text and logging work before it is set.
            get
            {
                return this._richtextSettings;
            }

            set
            {
                this._richtextSettings = value;
            }
        }

        /// <summary>
        /// ラインの左上原点x
        /// </summary>
        public double LineX
        {
            get
            {
                // The line X, Y, width and height are stored separately from the start, bend and
                // end points. Setting the points does not change these values, and setting these
                // does not move the points.
                return this._lineX;
            }

            set
            {
                this._lineX = value;
            }
        }

        /// <summary>
        /// ラインの左上原点y
        /// </summary>
        public double LineY
        {
            get
            {
                return this._lineY;
            }

            set
            {
                this._lineY = value;
            }
        }

        /// <summary>
        /// ラインの横幅
        /// </summary>
        public double LineWidth
        {
            get
            {
                return this._lineWidth;
            }

            set
            {
                this._lineWidth = value;
            }
        }

        /// <summary>
        /// ラインの縦高さ
        /// </summary>
        public double LineHeight
        {
            get
            {
                return this._lineHeight;
            }

            set
            {
                this._lineHeight = value;
            }
        }

        /// <summary>
        /// 始点側の引出し線終点形状タイプ
        /// </summary>
        public LineEndTypes StartLineType
        {
            get
            {
                // Returns the stored type, which starts at the enum's default value because the
                // constructor does not assign it.
                return this._startLineType;
            }

            set
            {
                // Initialize runs only when the type actually changes. Assigning the current type
                // again leaves the settings untouched, while each real change, such as going to
                // another type and back, calls Initialize once per change.
                if (this._startLineType != value)
                {
                    this._startLineType = value;
                    // Relies on _startLinePointSettings already existing; reaching this line
                    // before the constructor has created it throws NullReferenceException.
                    this._startLinePointSettings.Initialize(this._startLineType);
                }
            }
        }

        /// <summary>
        /// 始点側の引出し線終点形状情報
        /// </summary>
        public CDtEndPointPropertySettings StartLinePointSettings
        {
            get
            {
                return this._startLinePointSettings;
            }

            // Private, so outside code cannot replace the settings object; it changes only through
            // StartLineType or by editing the returned object.
            private set
            {
                this._startLinePointSettings = value;
            }
        }

        /// <summary>
        /// 始点座標
        /// </summary>
        public Point StartLinePoint
        {
            get
            {
                // Point is a value type, so this returns a copy, and changing X or Y on the result
                // does not move the stored point. Assign a new Point instead.
                return this._startLinePoint;
            }

            set
            {
                this._startLinePoint = value;
            }
        }

        /// <summary>
        /// 屈折点座標
        /// </summary>
        public Point RefractionPoint
        {
            get
            {
                return this._refractionPoint;
            }

            set
            {
                this._refractionPoint = value;
            }
        }

        /// <summary>
        /// 終点座標
        /// </summary>
        public Point EndLinePoint
        {
            get
            {
                return this._endLinePoint;
            }

            set
            {
                this._endLinePoint = value;
            }
        }

        /// <summary>
        /// マウス位置情報
        /// </summary>
        public TextMemoType IsHitType
        {
            get
            {
                return this._isHitType;
            }

            set
            {
                // Records which part of the memo the mouse is over; it starts as
                // TextMemoType.None.
                this._isHitType = value;
            }
        }

        /// <summary>
        /// テキスト編集エリア内で選択されたか否か
        /// </summary>
        public bool IsHitTextEditArea { get; set; }

        /// <summary>
        /// カレット位置
        /// </summary>
        public int IsHitCaretIndex { get; set; }

        /// <summary>
        /// 選択位置(-1は未選択)
        /// </summary>
        public int IsHitSelectionStartIndex { get; set; }

        /// <summary>
        /// どのプロパティ値が不正であるか表すフラグ
        /// </summary>
        public DtInvalidTextPropertyFlags InvalidTextPropertyFlags { get; set; }

        /// <summary>
        /// このクラスのインスタンスが、最後にテキスト編集したアノテーションであることを示すフラグ
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// このクラスの初期化を行う非公開コンストラクタです。
        /// </summary>
        private CDtTextMemoAnnotationDrawingInfo()
        {
        }

        /// <summary>
        /// このクラスの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_annotationType">アノテーションの種類</param>
        /// <param name="i_ID">アノテーションの一意のID</param>
        [CLSCompliant(false)]
        public CDtTextMemoAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
            // Author and Text start empty rather than null, and the selection start is -1, meaning
            // no selection. Box and line values and the three points keep their zero defaults,
            // StartLineType is not assigned, and the start-end settings are created below with
            // None.
            this.Author = string.Empty;
            this.Text = string.Empty;
            this.IsHitType = TextMemoType.None;
            this.IsHitSelectionStartIndex = -1;

            // インスタンスの初期化
            this.StartLinePointSettings = new CDtEndPointPropertySettings(LineEndTypes.None);
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            // Writes the stored values in declaration order, with nested objects logged through
            // their own ToString. A null RichTextInfo appends nothing, and
            // IsLastEditedAnnotationEditor is not included.
            return new StringBuilder().Append("Base:{").Append(base.ToString()).Append("}")
                .Append("; Author:").Append(this.Author)
                .Append("; Text:").Append(this.Text)
                .Append("; BoxX:").Append(this.BoxX)
                .Append("; BoxY:").Append(this.BoxY)
                .Append("; BoxWidth:").Append(this.BoxWidth)
                .Append("; BoxHeight:").Append(this.BoxHeight)
                .Append("; BoxOriginalWidth:").Append(this.BoxOriginalWidth)
                .Append("; BoxOriginalHeight:").Append(this.BoxOriginalHeight)
                .Append("; RichTextInfo:").Append(this.RichTextInfo)
                .Append("; LineX:").Append(this.LineX)
                .Append("; LineY:").Append(this.LineY)
                .Append("; LineWidth:").Append(this.LineWidth)
                .Append("; LineHeight:").Append(this.LineHeight)
                .Append("; StartLineType:").Append(this.StartLineType)
                .Append("; StartLinePointSettings:").Append(this.StartLinePointSettings)
                .Append("; StartLinePoint:").Append(this.StartLinePoint)
                .Append("; RefractionPoint:").Append(this.RefractionPoint)
                .Append("; EndLinePoint:").Append(this.EndLinePoint)
                .Append("; IsHitType:").Append(this.IsHitType)
                .Append("; IsHitTextEditArea:").Append(this.IsHitTextEditArea)
                .Append("; IsHitCaretIndex:").Append(this.IsHitCaretIndex)
                .Append("; IsHitSelectionStartIndex:").Append(this.IsHitSelectionStartIndex)
                .Append("; InvalidTextPropertyFlags:").Append(this.InvalidTextPropertyFlags).ToString();
        }
    }// クラス終了
}
