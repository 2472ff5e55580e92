using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// 注釈のビューモデルを提供するクラスです。
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "It has no problem in terms of a specification.")]
    internal sealed class CDtTextMemoAnnotationViewModel
        : CDtTextAnnotationViewModelBase, IDtTextEditableAnnotationViewModel
    {
        #region Private Fields

        /// <summary>
        /// Property names passed to OnPropertyChanged by the setters below, so that bindings on the
        /// view refresh the matching value; the string must equal the property's name for a binding
        /// to pick up the change.
        /// </summary>
        internal const string PROPERTY_NAME_TEXT = "Text";
        internal const string PROPERTY_NAME_ORIGINAL_WIDTH = "OriginalWidth";
        internal const string PROPERTY_NAME_ORIGINAL_HEIGHT = "OriginalHeight";
        internal const string PROPERTY_NAME_FONT_COLOR = "FontColor";
        internal const string PROPERTY_NAME_LINE_PATTERN = "LinePattern";
        internal const string PROPERTY_NAME_LINE_THICKNESS = "LineThickness";
        internal const string PROPERTY_NAME_LINE_COLOR = "LineColor";
        internal const string PROPERTY_NAME_FILL_COLOR = "FillColor";
        internal const string PROPERTY_NAME_TEXT_X = "TextX";
        internal const string PROPERTY_NAME_TEXT_Y = "TextY";
        internal const string PROPERTY_NAME_TEXT_WIDTH = "TextWidth";
        internal const string PROPERTY_NAME_TEXT_HEIGHT = "TextHeight";
        internal const string PROPERTY_NAME_ROTATE_ANGLE = "RotateAngle";
        internal const string PROPERTY_NAME_ROTATE_CENTER_X = "RotateCenterX";
        internal const string PROPERTY_NAME_ROTATE_CENTER_Y = "RotateCenterY";
        internal const string PROPERTY_NAME_LINE_X = "LineX";
        internal const string PROPERTY_NAME_LINE_Y = "LineY";
        internal const string PROPERTY_NAME_LINE_WIDTH = "LineWidth";
        internal const string PROPERTY_NAME_LINE_HEIGHT = "LineHeight";
        internal const string PROPERTY_NAME_START_LINE_POINT = "StartLinePoint";
        internal const string PROPERTY_NAME_REFRACTION_POINTS = "RefractionPoints";
        internal const string PROPERTY_NAME_END_LINE_POINT = "EndLinePoint";
        internal const string PROPERTY_NAME_IS_EDITING = "IsEditing";
        internal const string PROPERTY_NAME_CARET_INDEX = "CaretIndex";
        internal const string PROPERTY_NAME_SELECTION_START_INDEX = "SelectionStartIndex";
        internal const string PROPERTY_NAME_IS_LAST_EDITED_ANNOTATION_EDITOR = "IsLastEditedAnnotationEditor";
        internal const string PROPERTY_NAME_START_LINE_TYPE = "StartLineType";
        internal const string PROPERTY_NAME_IS_TOTAL_MOVE = "IsTotalMove";
        internal const string PROPERTY_NAME_START_LINE_POINT_SETTINGS = "StartLinePointSettings";

        // Pen of line.
        private Pen m_lineRenderPen;

        // Pen of end point.
        private Pen m_endPointRenderPen;

        // The text point before editing.
        private Point m_beforeTextPoint;

        // The text size before editing.
        private Size m_beforeTextSize;

        // The line point before editing.
        private Point m_beforeLinePoint;

        // The line size before editing.
        private Size m_beforeLineSize;

        // The start point before editing.
        private Point m_beforeStartPoint;

        // The refraction points before editing.
        private IList<CDtPointData> m_beforeRefractionPoints;

        // The end point before editing.
        private Point m_beforeEndPoint;

        // Position of StartLine.
        private Point _startLinePoint;

        // Position of RefractionPoint.
        private ObservableCollection<CDtPointData> _refractionPoints;

        // Position of EndLine.
        private Point _endLinePoint;

        /// <summary>文字入力エリア表示状態です。</summary>
        private Visibility _textVisibility;

        /// <summary>枠線色です。</summary>
        private SolidColorBrush _lineColor;

        /// <summary>塗りつぶし色です。</summary>
        private SolidColorBrush _fillColor;

        /// <summary>編集モードかどうかです。</summary>
        private bool _isEditing;

        /// <summary>カレットのインデックスです。</summary>
        private int _caretIndex;

        /// <summary>選択開始インデックスです。</summary>
        private int _selectionStartIndex;

        /// <summary>リッチテキストボックスの描画情報です。</summary>
        private CDtRichTextDrawData _richTextDrawData;
        #endregion Private Fields

        #region Public/InternalProperties
        #region Property on a View Model

        /// <summary>
        /// Read-only pass-through to the drawing info; UpdateRenderData and
        /// createTextMemoLineRenderData read it to decide whether move and resize modes hide the
        /// text and change the line end.
        /// </summary>
        public bool IsLastEditedAnnotationEditor
        {
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).IsLastEditedAnnotationEditor; }
        }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text
        {
            // Plain text of the memo, read from the drawing info; StartTextEdit uses it to count
            // text elements when no caret index is supplied.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).Text; }
        }

        /// <summary>
        /// 元テキストボックス幅
        /// </summary>
        public double OriginalWidth
        {
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxOriginalWidth; }
            set
            {
                // Like the other setters here, writes to the drawing info and notifies only when
                // the value differs; Equals compares boxed doubles, so Equals(double.NaN,
                // double.NaN) is true and a repeated NaN raises no notification.
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxOriginalWidth, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxOriginalWidth = value;
                    OnPropertyChanged(PROPERTY_NAME_ORIGINAL_WIDTH);
                }
            }
        }

        /// <summary>
        /// 元テキストボックス高さ
        /// </summary>
        public double OriginalHeight
        {
            // Together with OriginalWidth, this holds the box size that resize recomputes through
            // GetRotatedSize and that restorePositionAndSize resets from the backed-up text box
            // size.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxOriginalHeight; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxOriginalHeight, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxOriginalHeight = value;
                    OnPropertyChanged(PROPERTY_NAME_ORIGINAL_HEIGHT);
                }
            }
        }

        /// <summary>
        /// 文字入力エリア表示状態
        /// </summary>
        public Visibility TextVisibility
        {
            get { return _textVisibility; }
            set
            {
                // Changed by UpdateRenderData: hidden in move and resize modes unless this is the
                // last edited annotation editor, visible again in mode None.
                if (!object.Equals(_textVisibility, value))
                {
                    _textVisibility = value;
                    OnPropertyChanged("TextVisibility");
                }
            }
        }
        /// <summary>
        /// ラインパターン
        /// </summary>
        public DoubleCollection LinePattern
        {
            // Read-only; the constructor passes this pattern to the line pen, while the end-point
            // pen gets an empty pattern.
            get { return m_drawingInfo.ShapeSettings.LinePattern; }
        }

        /// <summary>
        /// ラインの太さ
        /// </summary>
        public double LineThickness
        {
            set
            {
                // Writes straight into the shared shape settings; the same thickness feeds
                // GetIntersectionOfPointAndRect when the end point is recomputed during move and
                // resize.
                if (!Equals(m_drawingInfo.ShapeSettings.LineThickness, value))
                {
                    m_drawingInfo.ShapeSettings.LineThickness = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_THICKNESS);
                }
            }
            get { return m_drawingInfo.ShapeSettings.LineThickness; }
        }

        /// <summary>
        /// 枠線色
        /// </summary>
        public SolidColorBrush LineColor
        {
            get { return _lineColor; }
            set
            {
                // Compared with CDtRichTextBoxHelper.EqualsSolidColorBrush instead of by
                // reference, so assigning a new brush with the same color raises no notification;
                // UpdateRenderData swaps this between the settings color and Brushes.Transparent.
                if (!CDtRichTextBoxHelper.EqualsSolidColorBrush(_lineColor, value))
                {
                    _lineColor = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_COLOR);
                }
            }
        }

        /// <summary>
        /// 塗りつぶし色
        /// </summary>
        public SolidColorBrush FillColor
        {
            get { return _fillColor; }
            set
            {
                // Same comparison rule as LineColor; held locally so move mode can show a
                // transparent fill while the shape settings keep the real color.
                if (!CDtRichTextBoxHelper.EqualsSolidColorBrush(_fillColor, value))
                {
                    _fillColor = value;
                    OnPropertyChanged(PROPERTY_NAME_FILL_COLOR);
                }
            }
        }

        /// <summary>
        /// 編集モードかどうか
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            private set
            {
                // The setter is private, so only StartTextEdit (sets true) and CompleteTextEdit
                // (sets false) change the editing state; GetAnnotationSettings branches on it.
                if (!object.Equals(_isEditing, value))
                {
                    _isEditing = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_EDITING);
                }
            }
        }
        /// <summary>
        /// カレットのインデックス
        /// </summary>
        public int CaretIndex
        {
            get { return _caretIndex; }
            // Set only by StartTextEdit, either to the given index or, for a negative index, to
            // the number of text elements in the text.
            private set
            {
                if (!object.Equals(_caretIndex, value))
                {
                    _caretIndex = value;
                    OnPropertyChanged(PROPERTY_NAME_CARET_INDEX);
                }
            }
        }

        /// <summary>
        /// 選択開始インデックス
        /// </summary>
        public int SelectionStartIndex
        {
            get { return _selectionStartIndex; }
            // Set only by StartTextEdit; a negative argument is stored as -1, the same value the
            // constructor starts with.
            private set
            {
                if (!object.Equals(_selectionStartIndex, value))
                {
                    _selectionStartIndex = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTION_START_INDEX);
                }
            }
        }

        /// <summary>
        /// 引き出し線を含めた注釈のルートキャンバスの親から見た位置（X）
        /// </summary>
        public double LineX
        {
            // Left edge of the leader line's bounding box in the parent's coordinates;
            // StartLinePoint, RefractionPoints and EndLinePoint are all offsets from LineX and
            // LineY, so moving this value moves the whole line without touching the points.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineX; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineX, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineX = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_X);
                }
            }
        }

        /// <summary>
        /// 引き出し線を含めた注釈のルートキャンバスの親から見た位置（Y）
        /// </summary>
        public double LineY
        {
            // Top edge of the leader line's bounding box; the vertical counterpart of LineX.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineY; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineY, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineY = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_Y);
                }
            }
        }

        /// <summary>
        /// 引き出し線を含めた注釈の幅
        /// </summary>
        public double LineWidth
        {
            // Width of the leader line's bounding box, recomputed as the union of the start,
            // refraction and end points whenever the text box or a line handle moves.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineWidth; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineWidth, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineWidth = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_WIDTH);
                }
            }
        }

        /// <summary>
        /// 引き出し線を含めた注釈の高さ
        /// </summary>
        public double LineHeight
        {
            // Height of the leader line's bounding box, set together with LineWidth from the same
            // union rectangle.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineHeight; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineHeight, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).LineHeight = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_HEIGHT);
                }
            }
        }

        /// <summary>
        /// テキストボックス位置（X）
        /// </summary>
        public double TextX
        {
            // Left edge of the text box in the parent's coordinates, unlike the line points, which
            // are relative; createTextMemoLineRenderData subtracts LineX to place the box in line
            // coordinates.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxX; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxX, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxX = value;
                    OnPropertyChanged(PROPERTY_NAME_TEXT_X);
                }
            }
        }

        /// <summary>
        /// テキストボックス位置（Y）
        /// </summary>
        public double TextY
        {
            // Top edge of the text box in the parent's coordinates; CompleteMove reports the move
            // distance from this value and TextX.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxY; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxY, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxY = value;
                    OnPropertyChanged(PROPERTY_NAME_TEXT_Y);
                }
            }
        }

        /// <summary>
        /// テキストボックスの幅
        /// </summary>
        public double TextWidth
        {
            // Width of the text box; resize replaces it with the rectangle from
            // getResizedTextBoxRect, which respects the minimum annotation size.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxWidth; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxWidth, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxWidth = value;
                    OnPropertyChanged(PROPERTY_NAME_TEXT_WIDTH);
                }
            }
        }

        /// <summary>
        /// テキストボックスの高さ
        /// </summary>
        public double TextHeight
        {
            // Height of the text box; GetResizePosition halves it to place the left and right
            // center handles.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxHeight; }
            set
            {
                if (!Equals(((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxHeight, value))
                {
                    ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).BoxHeight = value;
                    OnPropertyChanged(PROPERTY_NAME_TEXT_HEIGHT);
                }
            }
        }

        /// <summary>
        /// 回転角度
        /// </summary>
        public double RotateAngle
        {
            // The setter is private; the angle is passed to GetIntersectionOfPointAndRect and
            // GetRotatedSize, and ResizeAnnotation tests it to choose between the normal and the
            // corner-only resize path.
            get { return m_drawingInfo.RotateAngle; }
            private set
            {
                if (!Equals(m_drawingInfo.RotateAngle, value))
                {
                    m_drawingInfo.RotateAngle = value;
                    OnPropertyChanged(PROPERTY_NAME_ROTATE_ANGLE);
                }
            }
        }

        /// <summary>
        /// 回転中心位置（値なし：テキストボックス中心position）
        /// </summary>
        public double RotateCenterX
        {
            // Rotation center read from and written to the drawing info; the setter is private.
            get { return m_drawingInfo.RotateCenterX; }
            private set
            {
                if (!Equals(m_drawingInfo.RotateCenterX, value))
                {
                    m_drawingInfo.RotateCenterX = value;
                    OnPropertyChanged(PROPERTY_NAME_ROTATE_CENTER_X);
                }
            }
        }

        /// <summary>
        /// 回転中心位置（値なし：テキストボックス中心position）
        /// </summary>
        public double RotateCenterY
        {
            // Vertical counterpart of RotateCenterX, stored in the drawing info.
            get { return m_drawingInfo.RotateCenterY; }
            private set
            {
                if (!Equals(m_drawingInfo.RotateCenterY, value))
                {
                    m_drawingInfo.RotateCenterY = value;
                    OnPropertyChanged(PROPERTY_NAME_ROTATE_CENTER_Y);
                }
            }
        }

        /// <summary>
        /// 開始点座標
        /// </summary>
        public Point StartLinePoint
        {
            get { return _startLinePoint; }
            set
            {
                if (!Point.Equals(_startLinePoint, value))
                {
                    _startLinePoint = value;
                    OnPropertyChanged(PROPERTY_NAME_START_LINE_POINT);
                    // Each change also rebuilds the render data, so during resize and move the
                    // drawing follows the start point without a separate call.
                    UpdateRenderData(DtRenderMode.None);
                }
            }
        }

        /// <summary>
        /// 変曲点座標
        /// </summary>
        public ObservableCollection<CDtPointData> RefractionPoints
        {
            // Holds the line's bend points relative to LineX and LineY; the constructor puts in
            // one point, and resize and text-only move keep exactly one. There is no setter, so
            // callers change the contents in place and the collection raises its own change
            // events.
            get { return _refractionPoints; }
        }

        /// <summary>
        /// 終了点座標
        /// </summary>
        public Point EndLinePoint
        {
            get { return _endLinePoint; }
            set
            {
                if (!Point.Equals(_endLinePoint, value))
                {
                    _endLinePoint = value;
                    OnPropertyChanged(PROPERTY_NAME_END_LINE_POINT);
                    // Like StartLinePoint, a change triggers UpdateRenderData(DtRenderMode.None)
                    // so the drawn line ends at the new point.
                    UpdateRenderData(DtRenderMode.None);
                }
            }
        }

        /// <summary>
        /// 始点の形状
        /// </summary>
        internal LineEndTypes StartLineType
        {
            // Line-end shape at the start point from the drawing info; GetAnnotationSettings
            // copies it to LineStartType, and createTextMemoLineRenderData may override it with
            // LineEndTypes.None while moving or resizing.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).StartLineType; }
        }

        /// <summary>
        /// 始点のスタイル設定
        /// </summary>
        internal CDtEndPointPropertySettings StartLinePointSettings
        {
            // Style settings for the start point's line end, passed unchanged to
            // CDtAnnotationDrawer when the line drawing is built.
            get { return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).StartLinePointSettings; }
        }

        /// <summary>
        /// MoveChanged時に全体移動かどうかの状態。
        /// </summary>
        internal bool? IsTotalMove { get; private set; }

        /// <summary>
        /// 段落情報リストを取得します。
        /// </summary>
        public object
            ParagraphList
        {
            get
            {
                // Typed as object for binding; the getter returns the paragraph list stored in the
                // rich text info of the drawing info.
                return ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).RichTextInfo.ParagraphList;
            }
            set
            {
                // The incoming value is cast with as to List of CDtRichTextParagraphInfo, so a
                // value of any other type reaches SetParagraphList as null; no change notification
                // is raised here.
                var drawingInfo = m_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                var paragraphList = value as List<CDtRichTextParagraphInfo>;
                drawingInfo.RichTextInfo.SetParagraphList(paragraphList);
            }
        }

        /// <summary>
        /// リッチテキストボックスの描画情報
        /// </summary>
        public CDtRichTextDrawData RichTextDrawData
        {
            get
            {
                return _richTextDrawData;
            }
            set
            {
                // Raises a change only when object.Equals reports a different value, so assigning
                // the same draw data instance again does nothing.
                if (!object.Equals(_richTextDrawData, value))
                {
                    _richTextDrawData = value;
                    this.OnPropertyChanged("RichTextDrawData");
                }
            }
        }
        #endregion Property on a View Model
        #endregion Public/InternalProperties

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtTextMemoAnnotationViewModel()
        {
            // Parameterless constructor that only writes start and end log entries; it sets no
            // drawing info, pens or points.
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_information">描画情報</param>
        internal CDtTextMemoAnnotationViewModel(CDtTextMemoAnnotationDrawingInfo i_information)
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}",
                i_information);
            try
            {
                // The drawing info is kept as the shared store behind most properties; later casts
                // to CDtTextMemoAnnotationDrawingInfo depend on this instance.
                m_drawingInfo = i_information;

                // Converts the stored absolute start point into an offset from the line box, for
                // example start (120, 80) with LineX 100 and LineY 50 gives (20, 30).
                _startLinePoint = new Point(
                    i_information.StartLinePoint.X - i_information.LineX,
                    i_information.StartLinePoint.Y - i_information.LineY);
                // A new collection with the single refraction point from the drawing info,
                // converted to line-relative coordinates the same way and given index 0.
                _refractionPoints = new ObservableCollection<CDtPointData>();
                _refractionPoints.Add(new CDtPointData(
                    0,
                    i_information.RefractionPoint.X - i_information.LineX,
                    i_information.RefractionPoint.Y - i_information.LineY));
                // End point converted to line-relative coordinates like the start point.
                _endLinePoint = new Point(
                    i_information.EndLinePoint.X - i_information.LineX,
                    i_information.EndLinePoint.Y - i_information.LineY);

                // Pen for the leader line, built from line color, thickness and dash pattern;
                // UpdateRenderData produces no drawing if this pen is null.
                m_lineRenderPen = CDtAnnotationDrawer.GetLinePen(
                    m_drawingInfo.ShapeSettings.LineColor,
                    m_drawingInfo.ShapeSettings.LineThickness,
                    m_drawingInfo.ShapeSettings.LinePattern);
                // Pen for the line end shape; it uses an empty DoubleCollection so the end mark is
                // drawn solid even when the line is dashed.
                m_endPointRenderPen = CDtAnnotationDrawer.GetLinePen(
                    m_drawingInfo.ShapeSettings.LineColor,
                    m_drawingInfo.ShapeSettings.LineThickness,
                    new DoubleCollection());

                // Starts in the state that UpdateRenderData sets for mode None: text visible and
                // colors taken from the shape settings.
                _textVisibility = Visibility.Visible;
                _lineColor = m_drawingInfo.ShapeSettings.LineColor;
                _fillColor = m_drawingInfo.ShapeSettings.FillColor;
                // -1 matches the value StartTextEdit stores when it gets a negative selection
                // index.
                _selectionStartIndex = -1;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructors

        #region Public/InternalMethods
        #region For ATPJ_C
        /// <summary>
        /// ビューモデルの内容を文字列表現に変換します。
        /// </summary>
        /// <returns>
        /// ビューモデル情報を示す文字列
        /// </returns>
        public override string ToString()
        {
            // Builds a one-line dump of every view model property, formatted with the invariant
            // culture, so the output does not depend on the user's number format.
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "CaretIndex: {0} ", CaretIndex)
                .AppendFormat(CultureInfo.InvariantCulture, "EndLinePoint: {0} ", EndLinePoint)
                .AppendFormat(CultureInfo.InvariantCulture, "FillColor: {0} ", FillColor)
                .AppendFormat(CultureInfo.InvariantCulture, "TextVisibility: {0} ", TextVisibility)
                .AppendFormat(CultureInfo.InvariantCulture, "IsEditing: {0} ", IsEditing)
                .AppendFormat(CultureInfo.InvariantCulture, "IsLastEditedAnnotationEditor: {0} ", IsLastEditedAnnotationEditor)
                .AppendFormat(CultureInfo.InvariantCulture, "IsTotalMove: {0} ", IsTotalMove)
                .AppendFormat(CultureInfo.InvariantCulture, "LineColor: {0} ", LineColor)
                .AppendFormat(CultureInfo.InvariantCulture, "LineHeight: {0} ", LineHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "LinePattern: {0} ", LinePattern)
                .AppendFormat(CultureInfo.InvariantCulture, "LineThickness: {0} ", LineThickness)
                .AppendFormat(CultureInfo.InvariantCulture, "LineWidth: {0} ", LineWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "LineX: {0} ", LineX)
                .AppendFormat(CultureInfo.InvariantCulture, "LineY: {0} ", LineY)
                .AppendFormat(CultureInfo.InvariantCulture, "OriginalHeight: {0} ", OriginalHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "OriginalWidth: {0} ", OriginalWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "RefractionPoints: {0} ", RefractionPoints)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateAngle: {0} ", RotateAngle)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateCenterX: {0} ", RotateCenterX)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateCenterY: {0} ", RotateCenterY)
                .AppendFormat(CultureInfo.InvariantCulture, "SelectionStartIndex: {0} ", SelectionStartIndex)
                .AppendFormat(CultureInfo.InvariantCulture, "StartLinePoint: {0} ", StartLinePoint)
                .AppendFormat(CultureInfo.InvariantCulture, "StartLinePointSettings: {0} ", StartLinePointSettings)
                .AppendFormat(CultureInfo.InvariantCulture, "StartLineType: {0} ", StartLineType)
                .AppendFormat(CultureInfo.InvariantCulture, "TextHeight: {0} ", TextHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "TextWidth: {0} ", TextWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "TextX: {0} ", TextX)
                .AppendFormat(CultureInfo.InvariantCulture, "TextY: {0} ", TextY)
                .AppendFormat(CultureInfo.InvariantCulture, "RichTextDrawData: {0} ", RichTextDrawData)
                .ToString();
        }
        #endregion For ATPJ_C
        #endregion Public/InternalMethods

        #region Public/InternalMethods for TextEditableAnnotationViewModel
        /// <summary>
        /// テキスト編集を開始します。
        /// </summary>
        /// <param name="i_caretIndex">カレットのインデックス</param>
        /// <param name="i_selectionStartIndex">選択開始インデックス</param>
        /// <param name="i_expandableArea">利用可能領域</param>
        public void StartTextEdit(int i_caretIndex, int i_selectionStartIndex, Rect i_expandableArea)
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}, {1}, {2}",
                i_caretIndex, i_selectionStartIndex, i_expandableArea);
            try
            {
                // The position, caret and selection setup runs only on the first call; calling
                // again while already editing only keeps IsEditing true.
                if (!IsEditing)
                {
                    // An empty expandable area skips the check; otherwise editing is refused with
                    // an InvalidOperationException when the text box and the area have no overlap,
                    // and the error is logged before it is thrown.
                    if (!i_expandableArea.IsEmpty)
                    {
                        var textRect = new Rect(TextX, TextY, TextWidth, TextHeight);
                        if (!i_expandableArea.Contains(textRect)
                            && !i_expandableArea.IntersectsWith(textRect))
                        {
                            var error = new InvalidOperationException("Not editable, text is not in i_expandableArea");
                            s_logger.LogError("{0}", error.Message);
                            throw error;
                        }
                    }
                    // A non-negative index is used as given.
                    if (0 <= i_caretIndex)
                    {
                        CaretIndex = i_caretIndex;
                    }
                    else
                    {
                        // A negative caret index puts the caret after the last text element; line
                        // feeds are removed first, so "ab\ncd" becomes "abcd" and the caret index
                        // is 4. StringInfo counts text elements, so a surrogate pair counts as
                        // one.
                        var stringObj = new StringInfo(Text.Replace("\n", string.Empty));
                        CaretIndex = stringObj.LengthInTextElements;
                    }
                    // Negative selection starts are all stored as -1.
                    if (0 <= i_selectionStartIndex)
                    {
                        SelectionStartIndex = i_selectionStartIndex;
                    }
                    else
                    {
                        SelectionStartIndex = -1;
                    }
                    // Redraws in the current mode before the editing flag changes.
                    UpdateRenderData(DtRenderMode.None);
                }
                // Set after the setup, outside the not-editing check, so it holds true whether or
                // not this call did the setup.
                IsEditing = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキスト編集を完了します。
        /// </summary>
        public void CompleteTextEdit()
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Only clears the flag; caret and selection keep their last values until the next
                // StartTextEdit.
                IsEditing = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Public/InternalMethods for TextEditableAnnotationViewModel

        #region Protected/InternalMethods
        /// <summary>
        /// 注釈の設定情報を取得する。
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">TextBox描画異常時、強制置き換え可否</param>
        /// <returns>注釈の設定情報</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            CDtAbstractAnnotationSettings result = null;
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0}",
                i_isAdjustInvalidProperty);
            try
            {
                // Only TextMemo produces settings; any other annotation type returns null.
                switch (AnnotationType)
                {
                    case AnnotationTypes.TextMemo:
                        var settings = new CDtTextMemoAnnotationSettings();
                        settings.Author = Author;
                        settings.AnnotationType = AnnotationType;
                        // The shape settings are cloned so that later edits to the returned
                        // settings leave the drawing info unchanged.
                        settings.ShapeSettings = m_drawingInfo.ShapeSettings.Clone();
                        settings.ColorOpacity = Opacity;
                        // While editing, text style comes from the live rich text box view model,
                        // so changes not yet stored in the drawing info are included.
                        if (IsEditing)
                        {
                            settings.TextProperty = RichTextBoxViewModel.GetTextPropertySettings();
                            settings.TextAlignment = RichTextBoxViewModel.GetTextAlignment();
                            var textLineHeight = RichTextBoxViewModel.GetTextLineHeight();
                            if (textLineHeight.HasValue)
                            {
                                // The line height from the rich text box is in device pixels and
                                // is converted to points before it is stored.
                                settings.TextLineHeight = CDtDataConvertCommon.ConvertDevPixelToPoint(textLineHeight.Value);
                            }
                            else
                            {
                                // No line height (for example a selection with mixed line heights)
                                // is stored as NaN.
                                settings.TextLineHeight = double.NaN;
                            }
                        }
                        else
                        {
                            // When not editing, the style comes from the stored rich text info and
                            // its invalid-property flags; if the drawing info is not a text memo
                            // one, null and flag 0 are passed on.
                            var drawingInfo = m_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                            CDtRichTextInfo richTextInfo = null;
                            DtInvalidTextPropertyFlags invalidTextPropertyFlags = 0;
                            if (drawingInfo != null)
                            {
                                richTextInfo = drawingInfo.RichTextInfo;
                                invalidTextPropertyFlags = drawingInfo.InvalidTextPropertyFlags;
                            }
                            // The flag passed in says whether text box drawing problems may be
                            // corrected by forcing replacement values.
                            var settingsData = GetRichTextPropertySettings(i_isAdjustInvalidProperty, richTextInfo, invalidTextPropertyFlags);
                            // With no settings data, TextProperty, TextAlignment and
                            // TextLineHeight keep the defaults of a new
                            // CDtTextMemoAnnotationSettings.
                            if (settingsData != null)
                            {
                                settings.TextProperty = settingsData.TextFontPropertySettings;
                                settings.TextAlignment = settingsData.TextAlignment;
                                settings.TextLineHeight = settingsData.LineHeight;
                            }
                        }

                        // The start line type is copied in both branches.
                        settings.LineStartType = ((CDtTextMemoAnnotationDrawingInfo)m_drawingInfo).StartLineType;
                        result = settings;
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// [移動変更中]移動中の枠情報を取得します。
        /// </summary>
        /// <param name="i_isTextBoxSingleMove">テキストボックスの移動の場合はTrue、それ以外はFalse</param>
        /// <returns>
        /// 移動中の枠情報
        /// </returns>
        internal Rect GetMovingViewRect(bool i_isTextBoxSingleMove)
        {
            Rect result = Rect.Empty;
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}",
                i_isTextBoxSingleMove);
            try
            {
                // A text-box-only move reports just the box rectangle; otherwise the base class
                // rectangle for the whole annotation is used.
                if (i_isTextBoxSingleMove)
                {
                    result = new Rect(TextX, TextY, TextWidth, TextHeight);
                }
                else
                {
                    // Calls the base version, which takes no arguments.
                    result = base.GetMovingViewRect();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// [移動変更開始]注釈の移動を開始します。
        /// </summary>
        internal override void StartMove()
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The base start runs first; the check below then reads IsMovable and IsMoving as
                // the base left them.
                base.StartMove();

                // Backup and move-mode redraw happen only when the annotation may move and is not
                // already moving, so a repeated StartMove keeps the first backup.
                if (IsMovable && !IsMoving)
                {
                    // Saves every position, size and line point so CancelMove can restore them and
                    // CompleteMove can measure the distance moved.
                    backUpPositionAndSize();

                    // Move mode hides the text and may make line and fill transparent; see
                    // UpdateRenderData.
                    UpdateRenderData(DtRenderMode.MoveMode);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [移動変更中]注釈を移動します。
        /// </summary>
        /// <param name="i_horizontalChange">横方向の移動量</param>
        /// <param name="i_verticalChange">縦方向の移動量</param>
        internal override void Move(double i_horizontalChange, double i_verticalChange)
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0} {1}",
                i_horizontalChange,
                i_verticalChange);
            try
            {
                // The base class moves the overall X and Y; the text box and line box are shifted
                // here only when the base reports a move in progress.
                base.Move(i_horizontalChange, i_verticalChange);
                if (IsMoving)
                {
                    // Marks a whole-annotation move, as opposed to the text-box-only move, which
                    // sets false; null means no move has happened yet.
                    IsTotalMove = true;
                    // Line points are relative to LineX and LineY, so shifting the line box and
                    // the text box by the same amount moves everything together, for example a
                    // move of (10, -5) changes LineX 100 to 110 and TextY 40 to 35.
                    LineX += i_horizontalChange;
                    LineY += i_verticalChange;
                    TextX += i_horizontalChange;
                    TextY += i_verticalChange;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [移動変更中]注釈を移動します。
        /// </summary>
        /// <param name="i_horizontalChange">横方向の移動量</param>
        /// <param name="i_verticalChange">縦方向の移動量</param>
        /// <param name="i_isLine">Line移動フラグ</param>
        internal void Move(double i_horizontalChange, double i_verticalChange, bool i_isLine)
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0} {1} {2}",
                i_horizontalChange,
                i_verticalChange,
                i_isLine);
            try
            {
                // A line move is a whole-annotation move and is delegated to the two-argument
                // overload.
                if (i_isLine)
                {
                    Move(i_horizontalChange, i_verticalChange);
                    return;
                }

                // The text-box-only move runs only while m_isStartedMode is set; it is cleared
                // again by CompleteMove and CancelMove.
                if (m_isStartedMode)
                {
                    // Unlike the two-argument Move, this path sets IsMoving itself, so
                    // CompleteMove reports the distance even though the base Move is not called
                    // here.
                    IsMoving = true;
                    // Tells later code that only the text box moved; the start and refraction
                    // points stay where they are in absolute terms.
                    IsTotalMove = false;
                    TextX += i_horizontalChange;
                    TextY += i_verticalChange;

                    // Start and refraction points are made absolute before the line box changes,
                    // so they keep their place on the page.
                    Point startPosition = new Point(StartLinePoint.X + LineX, StartLinePoint.Y + LineY);
                    // A new CDtPointData stands in when the collection is empty.
                    CDtPointData firstRefractionPoint = RefractionPoints.FirstOrDefault() ?? new CDtPointData();
                    Point point1 = new Point(firstRefractionPoint.X + LineX, firstRefractionPoint.Y + LineY);
                    Rect textRect = new Rect(TextX, TextY, TextWidth, TextHeight);

                    // The end point is recomputed from the refraction point against the moved text
                    // box, taking rotation and line thickness into account, so the line still
                    // reaches the box.
                    Point point0 = CDtPDFModelCommon.GetIntersectionOfPointAndRect(
                        point1, textRect, RotateAngle, m_drawingInfo.ShapeSettings.LineThickness);

                    // The new line box spans start, refraction and end point; for example start
                    // (10, 10), refraction (50, 30) and end (80, 40) give X 10, Y 10, width 70 and
                    // height 30.
                    Rect lineRect = Rect.Union(
                        new Rect(startPosition, point1), point0);

                    // LineX and LineY must hold their new values before the points are made
                    // relative again below, otherwise the offsets would use the old origin.
                    LineWidth = lineRect.Width;
                    LineHeight = lineRect.Height;
                    LineX = lineRect.X;
                    LineY = lineRect.Y;

                    // With the example above, start (10, 10) becomes (0, 0), the refraction point
                    // (40, 20) and the end point (70, 30).
                    StartLinePoint = new Point(startPosition.X - LineX, startPosition.Y - LineY);

                    // Clearing and adding leaves exactly one refraction point at index 0.
                    RefractionPoints.Clear();
                    RefractionPoints.Add(new CDtPointData(0, point1.X - LineX, point1.Y - LineY));

                    // Setting EndLinePoint also rebuilds the render data through its setter.
                    EndLinePoint = new Point(point0.X - LineX, point0.Y - LineY);

                    // The overall bounds become the union of the text box and the line box, so X,
                    // Y, Width and Height cover both.
                    var totalRect = Rect.Union(
                        new Rect(new Point(TextX, TextY), new Point(TextX + TextWidth, TextY + TextHeight)),
                        new Rect(new Point(LineX, LineY), new Point(LineX + LineWidth, LineY + LineHeight)));

                    Width = totalRect.Width;
                    Height = totalRect.Height;
                    X = totalRect.X;
                    Y = totalRect.Y;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [移動変更完了](完了)注釈の移動を完了します。
        /// </summary>
        /// <returns>
        /// 注釈の変更内容
        /// </returns>
        internal override CDtMoveChangeData CompleteMove()
        {
            CDtMoveChangeData result = null;
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Nothing is reported or reset when the annotation is not movable.
                if (IsMovable)
                {
                    if (IsMoving)
                    {
                        // The result is the distance the text box moved since the backup, for
                        // example TextX from 100 to 130 gives 30; nothing is reported when no move
                        // took place.
                        result = new CDtMoveChangeData(
                            TextX - m_beforeTextPoint.X,
                            TextY - m_beforeTextPoint.Y);

                        // A move made while duplicating is flagged so the receiver can treat it as
                        // a copy.
                        if (IsDuplicating)
                        {
                            result.IsDuplication = true;
                        }
                    }

                    // Clears the move state for the next operation, including the text-only move
                    // mode.
                    IsMoving = false;
                    IsDuplicating = false;
                    m_isStartedMode = false;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// [移動変更完了]注釈の移動をキャンセルします。
        /// </summary>
        internal override void CancelMove()
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Positions are restored only for movable annotations, but the flags below are
                // cleared in every case.
                if (IsMovable)
                {
                    restorePositionAndSize();
                }

                // Leaves the same cleared state as CompleteMove.
                IsMoving = false;
                IsDuplicating = false;
                m_isStartedMode = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                     GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [リサイズ変更開始]注釈のリサイズを開始します。
        /// </summary>
        /// <param name="i_resizableArea">リサイズ操作可能な領域</param>
        internal override void StartResize(Rect i_resizableArea)
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}",
                i_resizableArea);
            try
            {
                // Non-resizable annotations skip the backup, the area and the redraw.
                if (IsResizable)
                {
                    // Same backup as StartMove; CancelResize and the Shift aspect ratio in
                    // getResizedTextBoxRect both read it.
                    backUpPositionAndSize();

                    // Keeps the allowed area; ResizeAnnotation narrows or widens it on its first
                    // call.
                    m_resizableArea = i_resizableArea;
                    // Resize mode keeps the shape colors but hides the text unless this is the
                    // last edited annotation editor.
                    UpdateRenderData(DtRenderMode.ResizeMode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [リサイズ変更中]注釈をリサイズします。
        /// </summary>
        /// <param name="i_horizontalChange">横方向の移動量</param>
        /// <param name="i_verticalChange">縦方向の移動量</param>
        /// <param name="i_resizingHandle">リサイズ中のハンドル</param>
        /// <param name="i_isShiftKeyDown">shiftキーが押されているかどうか</param>
        internal override void ResizeAnnotation(
            double i_horizontalChange,
            double i_verticalChange,
            DtResizeHandleType i_resizingHandle,
            bool i_isShiftKeyDown)
        {
            s_logger.LogFunctionStart(
               GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
               "Argument = {0}, {1}, {2}, {3}",
               i_horizontalChange,
               i_verticalChange,
               i_resizingHandle,
               i_isShiftKeyDown);
            try
            {
                if (IsResizable)
                {
                    // The area is recomputed only on the first ResizeAnnotation call, from the
                    // area given to StartResize and the annotation's current moving rectangle, so
                    // later calls clamp against the same area.
                    if (!IsResizing)
                    {
                        m_resizableArea = getResizableArea(
                            m_resizableArea, GetMovingViewRect(), i_resizingHandle);
                    }
                    // Set before resizing, so the area above is not recomputed on the next call.
                    IsResizing = true;

                    // 回転していない場合は通常の処理
                    if (((int)Math.Floor(m_drawingInfo.RotateAngle)) % 90 == 0)
                    {
                        // 移動しようとしている位置を取得
                        resize(i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);
                    }
                    else
                    {
                        // 回転している場合は上下左右矩形にする
                        switch (i_resizingHandle)
                        {
                            // With a rotation that is not a multiple of 90 degrees, only the four
                            // corner handles resize; center, start, refraction and end handles do
                            // nothing. The test floors first, so 90.4 degrees counts as 90 and
                            // takes the normal path, while 45 takes this one.
                            case DtResizeHandleType.LeftTop:
                            case DtResizeHandleType.LeftBottom:
                            case DtResizeHandleType.RightTop:
                            case DtResizeHandleType.RightBottom:
                                resize(i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);
                                break;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [リサイズ変更キャンセル]注釈のリサイズをキャンセルします。
        /// </summary>
        internal override void CancelResize()
        {
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Writes the backup back only for resizable annotations; the resizing flag is
                // cleared either way.
                if (IsResizable)
                {
                    restorePositionAndSize();
                }

                IsResizing = false;
            }
            finally
            {
                // Clearing the area in finally resets it even if the restore throws.
                m_resizableArea = Rect.Empty;

                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リサイズハンドラ位置を返します。
        /// </summary>
        /// <param name="i_resizeHandleType">リサイズハンドルの位置</param>
        /// <returns>リサイズハンドルの座標</returns>
        internal override Point GetResizePosition(DtResizeHandleType i_resizeHandleType)
        {
            Point result = new Point();
            s_logger.LogFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}",
                i_resizeHandleType);
            try
            {
                // Any handle type not listed returns the point (0, 0).
                switch (i_resizeHandleType)
                {
                    // Line handles are stored relative to the line box, so LineX and LineY are
                    // added, for example LineX 100 with StartLinePoint X 20 gives 120.
                    case DtResizeHandleType.Start:
                        result.X = LineX + StartLinePoint.X;
                        result.Y = LineY + StartLinePoint.Y;
                        break;
                    case DtResizeHandleType.Refraction:
                        // Only the first refraction point has a handle; an empty collection yields
                        // the line box origin.
                        CDtPointData firstRefractionPoint = RefractionPoints.FirstOrDefault() ?? new CDtPointData();
                        result.X = LineX + firstRefractionPoint.X;
                        result.Y = LineY + firstRefractionPoint.Y;
                        break;
                    case DtResizeHandleType.End:
                        result.X = LineX + EndLinePoint.X;
                        result.Y = LineY + EndLinePoint.Y;
                        break;
                    // Text box handles are taken directly from the absolute box; corners use the
                    // edges and center handles use half the width or height.
                    case DtResizeHandleType.LeftTop:
                        result.X = TextX;
                        result.Y = TextY;
                        break;
                    case DtResizeHandleType.LeftBottom:
                        result.X = TextX;
                        result.Y = TextY + TextHeight;
                        break;
                    case DtResizeHandleType.RightTop:
                        result.X = TextX + TextWidth;
                        result.Y = TextY;
                        break;
                    case DtResizeHandleType.RightBottom:
                        result.X = TextX + TextWidth;
                        result.Y = TextY + TextHeight;
                        break;
                    case DtResizeHandleType.LeftCenter:
                        result.X = TextX;
                        result.Y = TextY + TextHeight / 2;
                        break;
                    case DtResizeHandleType.TopCenter:
                        result.X = TextX + TextWidth / 2;
                        result.Y = TextY;
                        break;
                    case DtResizeHandleType.RightCenter:
                        result.X = TextX + TextWidth;
                        result.Y = TextY + TextHeight / 2;
                        break;
                    case DtResizeHandleType.BottomCenter:
                        result.X = TextX + TextWidth / 2;
                        result.Y = TextY + TextHeight;
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// 描画情報を更新します。
        /// </summary>
        /// <param name="i_renderMode">変更情報のモード</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}",
                i_renderMode);

            try
            {
                // Without both pens no drawing is made, and RenderDrawing is cleared.
                if ((m_lineRenderPen == null) || (m_endPointRenderPen == null))
                {
                    RenderDrawing = null;
                    return;
                }

                Drawing result = null;
                switch (AnnotationType)
                {
                    case AnnotationTypes.TextMemo:
                        var tag = m_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                        if (tag != null)
                        {
                            // Callers pass None to mean the current mode; GetCurrentRenderMode
                            // resolves it, and it can still come back as None.
                            var renderMode = i_renderMode;
                            if (DtRenderMode.None.Equals(renderMode))
                            {
                                renderMode = GetCurrentRenderMode();
                            }
                            switch (renderMode)
                            {
                                case DtRenderMode.MoveMode:
                                    // Text and colors change only when this is not the last edited
                                    // annotation editor.
                                    if (!IsLastEditedAnnotationEditor)
                                    {
                                        TextVisibility = Visibility.Hidden;

                                        // 線が引かれていない場合は、透明なので、見えなくする
                                        if (LineTypes.None.Equals(m_drawingInfo.ShapeSettings.LineType))
                                        {
                                            // A transparent fill and line color keeps a borderless
                                            // memo from showing a frame while it is moved.
                                            LineColor = Brushes.Transparent;
                                            FillColor = Brushes.Transparent;
                                        }
                                    }

                                    break;

                                case DtRenderMode.ResizeMode:
                                    // Resize mode hides the text but restores the real colors,
                                    // which may still be transparent from an earlier move.
                                    if (!IsLastEditedAnnotationEditor)
                                    {
                                        TextVisibility = Visibility.Hidden;
                                        LineColor = m_drawingInfo.ShapeSettings.LineColor;
                                        FillColor = m_drawingInfo.ShapeSettings.FillColor;
                                    }

                                    break;

                                // Mode None shows the text and brings back the real colors.
                                case DtRenderMode.None:
                                    TextVisibility = Visibility.Visible;
                                    LineColor = m_drawingInfo.ShapeSettings.LineColor;
                                    FillColor = m_drawingInfo.ShapeSettings.FillColor;
                                    break;

                                default:
                                    break;
                            }

                            // The line drawing is built for the resolved mode; in mode None it is
                            // null, so RenderDrawing is cleared then.
                            result = createTextMemoLineRenderData(renderMode, tag);
                        }

                        break;

                    default:
                        break;
                }

                // A non-TextMemo type or a drawing info of another type also leaves RenderDrawing
                // null.
                RenderDrawing = result;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Protected/InternalMethods

        #region PrivateMethods
        /// <summary>
        /// テキストメモ便箋型線注釈描画情報を作成する。
        /// </summary>
        /// <param name="i_renderMode">変更情報のモード</param>
        /// <param name="i_drawingInfo">描画情報</param>
        /// <returns>描画情報</returns>
        private Drawing createTextMemoLineRenderData(
            DtRenderMode i_renderMode,
            CDtTextMemoAnnotationDrawingInfo i_drawingInfo)
        {
            Drawing result = null;
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}, {1}",
                i_renderMode,
                i_drawingInfo);

            try
            {
                // A line drawing is made only in a mode other than None; None returns null.
                if ((!DtRenderMode.None.Equals(i_renderMode))
                    && (i_drawingInfo != null))
                {
                    bool isVisibleLine = true;
                    // The stored start line type is used unless a mode rule below replaces it.
                    var lineEndTypes = i_drawingInfo.StartLineType; // default
                    if (!i_drawingInfo.IsLastEditedAnnotationEditor)
                    {
                        switch (i_renderMode)
                        {
                            case DtRenderMode.MoveMode:
                                // While moving, a memo without a line draws no leader line, and
                                // the start end mark is hidden either way.
                                if (LineTypes.None.Equals(i_drawingInfo.ShapeSettings.LineType))
                                {
                                    // ラインが存在しない場合、表示しない。
                                    isVisibleLine = false;
                                }
                                // 入力中の始点の始点を非表示
                                lineEndTypes = LineEndTypes.None;
                                break;

                            case DtRenderMode.ResizeMode:
                                // While resizing, a start type of None is kept as None; any other
                                // stored type stays unchanged.
                                if (LineEndTypes.None.Equals(i_drawingInfo.StartLineType))
                                {
                                    // 始点がno-line -> no-line-end
                                    lineEndTypes = LineEndTypes.None;
                                }
                                break;

                            default:
                                break;
                        }
                    }

                    // When the leader line is hidden, the result stays null.
                    if (isVisibleLine)
                    {
                        // The text box is moved into line-relative coordinates like the points,
                        // for example TextX 150 with LineX 100 gives 50.
                        var textPoint = new Point(TextX - LineX, TextY - LineY);
                        var textRect = new Rect(textPoint, new Point(textPoint.X + TextWidth, textPoint.Y + TextHeight));
                        // Only the first refraction point is drawn; an empty collection falls back
                        // to a default CDtPointData.
                        var refractionPoint = this.RefractionPoints.FirstOrDefault() ?? new CDtPointData();

                        // The line pen draws the line, the end-point pen the end mark, and the
                        // fill color comes from the shape settings rather than the FillColor
                        // property.
                        result = CDtAnnotationDrawer.GetTextMemoLineAnnotationDrawing(
                            m_lineRenderPen, m_endPointRenderPen, m_drawingInfo.ShapeSettings.FillColor,
                            StartLinePoint, lineEndTypes, i_drawingInfo.StartLinePointSettings, new Point(refractionPoint.X, refractionPoint.Y), EndLinePoint, textRect);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// 注釈をリサイズします。
        /// </summary>
        /// <param name="i_horizontalChange">リサイズ対象を横方向に変化させる距離</param>
        /// <param name="i_verticalChange">リサイズ対象を縦方向に変化させる距離</param>
        /// <param name="i_resizeHandleType">リサイズハンドルの位置</param>
        /// <param name="i_isShiftKeyDown">shiftキーが押されているかどうか</param>
        private void resize(
            double i_horizontalChange,
            double i_verticalChange,
            DtResizeHandleType i_resizeHandleType,
            bool i_isShiftKeyDown)
        {
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}, {1}, {2}, {3}",
                i_horizontalChange,
                i_verticalChange,
                i_resizeHandleType,
                i_isShiftKeyDown);

            try
            {
                // The start point and the first refraction point are made absolute; endPoint holds
                // the refraction point, not the line end, which is recomputed below.
                Point startPosition = new Point(StartLinePoint.X + LineX, StartLinePoint.Y + LineY);
                CDtPointData firstRefractionPoint = RefractionPoints.FirstOrDefault() ?? new CDtPointData();
                Point endPoint = new Point(firstRefractionPoint.X + LineX, firstRefractionPoint.Y + LineY);

                // Rect.Empty marks that the text box was not resized; the End handle and any other
                // handle not listed leave it empty and move no point.
                Rect textRect = Rect.Empty;
                switch (i_resizeHandleType)
                {
                    // Dragging the start handle moves the absolute start point and clamps it to
                    // the resizable area.
                    case DtResizeHandleType.Start:
                        startPosition.X += i_horizontalChange;
                        startPosition.Y += i_verticalChange;

                        // 座標を制限
                        startPosition = convertPointToAvailablePoint(startPosition);
                        break;

                    // 変曲点
                    case DtResizeHandleType.Refraction:
                        // Dragging the refraction handle moves the bend point, clamped the same
                        // way.
                        endPoint.X += i_horizontalChange;
                        endPoint.Y += i_verticalChange;

                        // 座標を制限
                        endPoint = convertPointToAvailablePoint(endPoint);
                        break;

                    // All eight box handles resize the text box; the line is then refitted to the
                    // new box below.
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.RightBottom:
                    case DtResizeHandleType.TopCenter:
                    case DtResizeHandleType.LeftCenter:
                    case DtResizeHandleType.BottomCenter:
                    case DtResizeHandleType.RightCenter:
                        textRect = getResizedTextBoxRect(i_horizontalChange, i_verticalChange, i_resizeHandleType, i_isShiftKeyDown);
                        break;
                }

                // サイズが変更された場合
                if (!textRect.IsEmpty)
                {
                    // Applies the resized box; each setter notifies only if its value changed.
                    TextX = textRect.X;
                    TextY = textRect.Y;
                    TextWidth = textRect.Width;
                    TextHeight = textRect.Height;

                    // Recomputes the stored original size from the new box size and the rotation
                    // angle.
                    Size originalSize = CDtAbstractAnnotationViewModel.GetRotatedSize(OriginalWidth, OriginalHeight, TextWidth, TextHeight, RotateAngle);
                    OriginalWidth = originalSize.Width;
                    OriginalHeight = originalSize.Height;
                }

                // 重複部分補正
                Rect currentTextRect = new Rect(TextX, TextY, TextWidth, TextHeight);
                // Every handle goes through this step, so the line end is recomputed against the
                // current box even when only the start point moved.
                Point point0 = CDtPDFModelCommon.GetIntersectionOfPointAndRect(
                        endPoint, currentTextRect, RotateAngle, m_drawingInfo.ShapeSettings.LineThickness);
                
                // The line box is the union of start, refraction and end, as in the text-only
                // move.
                Rect lineRect = Rect.Union(
                    new Rect(new Point(startPosition.X, startPosition.Y), new Point(endPoint.X, endPoint.Y)), point0);

                // The origin must be set before the relative points below are computed.
                LineX = lineRect.X;
                LineY = lineRect.Y;
                LineWidth = lineRect.Width;
                LineHeight = lineRect.Height;

                // The start point is stored relative to the new origin.
                StartLinePoint = new Point(startPosition.X - LineX, startPosition.Y - LineY);

                // Assigns the field directly, since RefractionPoints has no setter.
                if (RefractionPoints == null)
                {
                    _refractionPoints = new ObservableCollection<CDtPointData>();
                }
                firstRefractionPoint = new CDtPointData(0, endPoint.X - LineX, endPoint.Y - LineY);
                // An empty collection gets the point appended; otherwise index 0 is replaced,
                // which raises a replace event instead of clearing the list.
                if (RefractionPoints.Count <= 0)
                {
                    RefractionPoints.Add(firstRefractionPoint);
                }
                else
                {
                    RefractionPoints[0] = firstRefractionPoint;
                }

                // The end point lies on the text box, stored relative to the line box.
                EndLinePoint = new Point(point0.X - LineX, point0.Y - LineY);

                // Overall bounds are the union of the line box and the absolute text box.
                var textRectRelativeParent = new Rect(new Point(TextX, TextY), new Size(TextWidth, TextHeight));
                var totalRect = Rect.Union(lineRect, textRectRelativeParent);

                X = totalRect.X;
                Y = totalRect.Y;
                Width = totalRect.Width;
                Height = totalRect.Height;

                // A final redraw in the current mode, after all the positions have been updated.
                UpdateRenderData(DtRenderMode.None);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リサイズ後の移動先の座標をリサイズ可能範囲内の座標に変換する。
        /// </summary>
        /// <param name="i_resizedPoint">リサイズ後の移動先の座標</param>
        /// <returns>リサイズ可能範囲内の座標</returns>
        private Point convertPointToAvailablePoint(Point i_resizedPoint)
        {
            Point result = new Point(0, 0);
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}",
                i_resizedPoint);

            try
            {
                // Each coordinate is clamped on its own to the resizable area, for example area
                // (0, 0, 100, 100) and point (120, -5) give (100, 0).
                result = i_resizedPoint;

                if (i_resizedPoint.X < m_resizableArea.X)
                {
                    result.X = m_resizableArea.X;
                }

                if (i_resizedPoint.Y < m_resizableArea.Y)
                {
                    result.Y = m_resizableArea.Y;
                }

                if (m_resizableArea.Right < i_resizedPoint.X)
                {
                    result.X = m_resizableArea.Right;
                }

                if (m_resizableArea.Bottom < i_resizedPoint.Y)
                {
                    result.Y = m_resizableArea.Bottom;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// リサイズされた枠のサイズを取得する。
        /// </summary>
        /// <param name="i_horizontalChange">横方向の変化量</param>
        /// <param name="i_verticalChange">縦方向の変化量</param>
        /// <param name="i_resizeHandleType">リサイズハンドルの位置</param>
        /// <param name="i_isShiftKeyDown">shiftキーが押されているかどうか</param>
        /// <returns>リサイズされた枠のサイズ</returns>
        private Rect getResizedTextBoxRect(
            double i_horizontalChange,
            double i_verticalChange,
            DtResizeHandleType i_resizeHandleType,
            bool i_isShiftKeyDown)
        {
            Rect result = Rect.Empty;
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}, {1}, {2}, {3}",
                i_horizontalChange,
                i_verticalChange,
                i_resizeHandleType,
                i_isShiftKeyDown);

            try
            {
                // The helper resizes the current box by the drag for the handle, bounded by the
                // resizable area and the minimum annotation size.
                result = CDtAbstractViewModel.ResizeRect(
                    new Rect(TextX, TextY, TextWidth, TextHeight),
                    i_horizontalChange,
                    i_verticalChange,
                    i_resizeHandleType,
                    m_resizableArea,
                    m_drawingInfo.MinimumAnnotationSize);

                // シフトキーが押されている場合、操作後の大きさに戻す
                if (i_isShiftKeyDown)
                {
                    // 必要な座標（アスペクト比変更したサイズ）
                    Size aspectRatioSize = CDtAbstractViewModel.ConvertToAspectRatioSize(
                        new Size(result.Width, result.Height),
                        m_beforeTextSize.Width,
                        m_beforeTextSize.Height,
                        m_drawingInfo.MinimumAnnotationSize.Width,
                        m_drawingInfo.MinimumAnnotationSize.Height);

                    // With Shift held, the corner handles keep the aspect ratio of the box size
                    // backed up at the start, and the corner opposite the handle stays fixed;
                    // center handles are not adjusted.
                    switch (i_resizeHandleType)
                    {
                        // 左上ハンドル
                        case DtResizeHandleType.LeftTop:
                            // The left and top edges move by the size difference so the right and
                            // bottom edges stay put, for example width 100 shrunk to 90 moves X
                            // from 20 to 30.
                            result.X += result.Width - aspectRatioSize.Width;
                            result.Y += result.Height - aspectRatioSize.Height;
                            result.Width = aspectRatioSize.Width;
                            result.Height = aspectRatioSize.Height;

                            break;

                        // 左下ハンドル
                        case DtResizeHandleType.LeftBottom:
                            // Only the left edge moves; the top stays and the height changes
                            // downward.
                            result.X += result.Width - aspectRatioSize.Width;
                            result.Width = aspectRatioSize.Width;
                            result.Height = aspectRatioSize.Height;

                            break;

                        // 右上ハンドル
                        case DtResizeHandleType.RightTop:
                            // Only the top edge moves; the left stays and the width grows to the
                            // right.
                            result.Y += result.Height - aspectRatioSize.Height;
                            result.Width = aspectRatioSize.Width;
                            result.Height = aspectRatioSize.Height;

                            break;

                        // 右下ハンドル
                        case DtResizeHandleType.RightBottom:
                            // The left-top corner is the anchor, so only the size changes.
                            result.Width = aspectRatioSize.Width;
                            result.Height = aspectRatioSize.Height;
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// 現在の注釈の座標情報を保存する。
        /// </summary>
        private void backUpPositionAndSize()
        {
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // The base class X, Y, Width and Height are saved with the line box, the text box
                // and the three line points.
                m_beforeX = X;
                m_beforeY = Y;
                m_beforeWidth = Width;
                m_beforeHeight = Height;
                m_beforeLinePoint = new Point(LineX, LineY);
                m_beforeTextPoint = new Point(TextX, TextY);
                m_beforeLineSize = new Size(LineWidth, LineHeight);
                m_beforeTextSize = new Size(TextWidth, TextHeight);
                m_beforeStartPoint = StartLinePoint;
                // ToList copies the collection into a separate list, so clearing or replacing
                // RefractionPoints later does not change the backup.
                m_beforeRefractionPoints = _refractionPoints.ToList();
                m_beforeEndPoint = EndLinePoint;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 注釈の座標情報を移動前の値に戻す。
        /// </summary>
        private void restorePositionAndSize()
        {
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // Writes back in the order they were saved; the StartLinePoint and EndLinePoint
                // setters redraw on the way.
                X = m_beforeX;
                Y = m_beforeY;
                Width = m_beforeWidth;
                Height = m_beforeHeight;
                LineX = m_beforeLinePoint.X;
                LineY = m_beforeLinePoint.Y;
                TextX = m_beforeTextPoint.X;
                TextY = m_beforeTextPoint.Y;
                LineWidth = m_beforeLineSize.Width;
                LineHeight = m_beforeLineSize.Height;
                TextWidth = m_beforeTextSize.Width;
                TextHeight = m_beforeTextSize.Height;
                // The original size is reset from the backed-up text box size; no separate
                // original size is saved.
                OriginalWidth = m_beforeTextSize.Width;
                OriginalHeight = m_beforeTextSize.Height;
                StartLinePoint = m_beforeStartPoint;

                // The backup is copied in by index, so RefractionPoints must hold at least as many
                // items as the backup; move and resize leave exactly one.
                for (int i = 0; i < m_beforeRefractionPoints.Count; i++)
                {
                    RefractionPoints[i] = m_beforeRefractionPoints[i];
                }

                EndLinePoint = m_beforeEndPoint;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 引き出し線が伸びるので、引き出し線が伸びる方向の始点/終点リサイズ時はリサイズ可能領域は全体の可動領域になる。
        /// </summary>
        /// <param name="i_commonResizableArea">共通で動かせる領域</param>
        /// <param name="i_resizeTargetRect">リサイズ対象の枠情報</param>
        /// <param name="i_handleType">ハンドルの種類</param>
        /// <returns>リサイズ可能領域</returns>
        private Rect getResizableArea(Rect i_commonResizableArea, Rect i_resizeTargetRect, DtResizeHandleType i_handleType)
        {
            Rect result = i_commonResizableArea;
            s_logger.LogLocalFunctionStart(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument = {0}, {1}, {2}",
                i_commonResizableArea,
                i_resizeTargetRect,
                i_handleType);

            try
            {
                // An empty area is returned unchanged.
                if (!i_commonResizableArea.IsEmpty)
                {
                    switch (i_handleType)
                    {
                        // Line handles can stretch the line beyond the common area, so the area is
                        // widened to also cover the annotation's current rectangle; Union changes
                        // the local copy in place.
                        case DtResizeHandleType.Start:
                        case DtResizeHandleType.End:
                        case DtResizeHandleType.Refraction:
                            result.Union(i_resizeTargetRect);
                            break;

                        default:
                            // Box handles get the area computed by the shared helper from the
                            // common area, the target rectangle, the handle and the minimum
                            // annotation size.
                            result = CDtAbstractViewModel.GetResizableArea(
                                i_commonResizableArea,
                                i_resizeTargetRect,
                                i_handleType,
                                m_drawingInfo.MinimumAnnotationSize);
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }
        #endregion PrivateMethods
    }
}
