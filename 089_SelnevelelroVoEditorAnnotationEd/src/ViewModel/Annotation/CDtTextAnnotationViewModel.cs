using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Resources;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// @implements <102937>
    /// </summary>
    internal sealed class CDtTextAnnotationViewModel : CDtTextAnnotationViewModelBase, IDtTextEditableAnnotationViewModel
    {

        #region フィールド

        /// <summary>
        /// Text プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_TEXT = "Text";

        /// <summary>
        /// OriginalMaxWidth プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ORIGINAL_MAX_WIDTH = "OriginalMaxWidth";

        /// <summary>
        /// OriginalMaxHeight プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ORIGINAL_MAX_HEIGHT = "OriginalMaxHeight";

        /// <summary>
        /// OriginalWidth プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ORIGINAL_WIDTH = "OriginalWidth";

        /// <summary>
        /// OriginalHeight プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ORIGINAL_HEIGHT = "OriginalHeight";

        /// <summary>
        /// FontColor プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_FONT_COLOR = "FontColor";

        /// <summary>
        /// LinePattern プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_LINE_PATTERN = "LinePattern";

        /// <summary>
        /// LineThickness プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_LINE_THICKNESS = "LineThickness";

        /// <summary>
        /// LineColor プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_LINE_COLOR = "LineColor";

        /// <summary>
        /// FillColor プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_FILL_COLOR = "FillColor";

        /// <summary>
        /// RotateAngle プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ROTATE_ANGLE = "RotateAngle";

        /// <summary>
        /// RotateCenterX プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ROTATE_CENTER_X = "RotateCenterX";

        /// <summary>
        /// RotateCenterY プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_ROTATE_CENTER_Y = "RotateCenterY";

        /// <summary>
        /// IsEditing プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_IS_EDITING = "IsEditing";

        /// <summary>
        /// CaretIndex プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_CARET_INDEX = "CaretIndex";

        /// <summary>
        /// SelectionStartIndex プロパティを更新する際に使用します。
        /// </summary>
        internal const string PROPERTY_NAME_SELECTION_START_INDEX = "SelectionStartIndex";

        /// <summary>
        /// 編集用テキスト入力枠の旋回前の最大幅。
        /// </summary>
        private double _originalMaxWidth;

        /// <summary>
        /// 編集用テキスト入力枠の旋回前の最大高さ。
        /// </summary>
        private double _originalMaxHeight;

        /// <summary>
        /// テキスト枠の可視性。
        /// </summary>
        private Visibility _textVisibility;

        /// <summary>
        /// 線の色。
        /// </summary>
        private SolidColorBrush _lineColor;

        /// <summary>
        /// 塗りつぶしの色。
        /// </summary>
        private SolidColorBrush _fillColor;

        /// <summary>
        /// 編集中か判定する値。
        /// </summary>
        private bool _isEditing;

        /// <summary>
        /// キャレットのインデックス。
        /// </summary>
        private int _caretIndex;

        /// <summary>
        /// 選択開始位置。
        /// </summary>
        private int _selectionStartIndex;

        /// <summary>
        /// 内部テキストボックスの表示領域の高さ。
        /// </summary>
        private double _innerTextBoxViewportHeight;

        /// <summary>
        /// 内部テキストボックスの拡張高さ。
        /// </summary>
        private double _innerTextBoxExtentHeight;

        /// <summary>
        /// リッチテキスト描画データ。
        /// </summary>
        private CDtRichTextDrawData _richTextDrawData;

        /// <summary>
        /// 最初の段落のテキスト整列方法
        /// </summary>
        private TextAlignment? _firstParagraphTextAlignment;

        /// <summary>
        /// 拡張の最大サイズ（テキスト入力欄が拡張するとき、入力枠の大きさ）。
        /// </summary>
        private Rect m_originalEditTextExpandable = Rect.Empty;

        /// <summary>
        /// リサイズ可能領域。(アノテーション単体移動)
        /// </summary>
        private Rect m_outerResizableArea = Rect.Empty;

        /// <summary>
        /// 編集用テキスト入力枠の拡張できる領域内の最大幅。
        /// </summary>
        /// <remarks>RotateAngle が 0, 180 だと m_originalEditTextExpandable の Width と同じ。90, 270 だと Height と同じ。</remarks>
        private double m_editTextExpandableMaxWidthWithinPage;

        /// <summary>
        /// 編集用テキスト入力枠の拡張できる領域内の最大高さ。
        /// </summary>
        /// <remarks>RotateAngle が 0, 180 だと m_originalEditTextExpandable の Height と同じ。90, 270 だと Width と同じ。</remarks>
        private double m_editTextExpandableMaxHeightWithinPage;

        #region for Undo/Redo

        /// <summary>
        /// _originalMaxWidthの退化用
        /// </summary>
        private double m_beforeOriginalWidth;

        /// <summary>
        /// _originalMaxHeightの退化用
        /// </summary>
        private double m_beforeOriginalHeight;

        /// <summary>
        /// m_drawingInfo.OriginalMaxWidthの退化用
        /// </summary>
        private double m_beforeOriginalMaxWidth;

        /// <summary>
        /// m_drawingInfo.OriginalMaxHeightの退化用
        /// </summary>
        private double m_beforeOriginalMaxHeight;

        #endregion for Undo/Redo

        #endregion フィールド

        /// <summary>
        /// 編集アイテムが最終編集アノテーションエディタか判定するプロパティ。
        /// </summary>
        /// <value>true: 最終編集アノテーションエディタの場合。 false: 上記以外。</value>
        public bool IsLastEditedAnnotationEditor
        {
            // Like every member here that casts the drawing info, this requires it to be a
            // CDtTextAnnotationDrawingInfo; the as cast yields null for any other type, and the
            // member access then throws NullReferenceException.
            get { return (m_drawingInfo as CDtTextAnnotationDrawingInfo).IsLastEditedAnnotationEditor; }
        }

        /// <summary>
        /// 設定するテキストのプロパティ。
        /// </summary>
        public string Text
        {
            // Read-only here because the text lives on the drawing info; StartTextEdit reads it to
            // place the caret after the last character when no valid caret index is given.
            get { return (m_drawingInfo as CDtTextAnnotationDrawingInfo).Text; }
        }

        /// <summary>
        /// 編集用テキスト入力枠の旋回前の最大幅
        /// </summary>
        public double OriginalMaxWidth
        {
            get { return _originalMaxWidth; }
            set
            {
                // Object.Equals boxes both doubles and uses Double.Equals, so writing NaN over NaN
                // counts as no change and raises nothing. The field starts at positive infinity,
                // meaning no wrap limit until setOriginalMaxSize, a resize or ChangeAnnotationSize
                // sets one.
                if (!Object.Equals(_originalMaxWidth, value))
                {
                    _originalMaxWidth = value;
                    OnPropertyChanged(PROPERTY_NAME_ORIGINAL_MAX_WIDTH);
                }
            }
        }

        /// <summary>
        /// 編集用テキスト入力枠の旋回前の最大高さ
        /// </summary>
        public double OriginalMaxHeight
        {
            get { return _originalMaxHeight; }
            set
            {
                // Same equality guard as the width; positive infinity from the constructor stands
                // for no height limit.
                if (!Object.Equals(_originalMaxHeight, value))
                {
                    _originalMaxHeight = value;
                    OnPropertyChanged(PROPERTY_NAME_ORIGINAL_MAX_HEIGHT);
                }
            }
        }

        /// <summary>
        /// AnnotationType == DocumentModel.Common.AnnotationTypes.Text のとき、 TextAlignment で整列するために折り返すテキストの幅を取得または設定するプロパティ。
        /// </summary>
        public double OriginalWidth
        {
            get { return (m_drawingInfo as CDtTextAnnotationDrawingInfo).OriginalWidth; }
            set
            {
                // Writes straight into the drawing info, so the new width becomes part of the
                // stored annotation, not only view state.
                CDtTextAnnotationDrawingInfo drawingInfo = m_drawingInfo as CDtTextAnnotationDrawingInfo;
                if (!Object.Equals(drawingInfo.OriginalWidth, value))
                {
                    // The difference is taken before the store because updateAnnotationRect needs
                    // the change, not the new value: widening from 200 to 240 passes 40, and
                    // narrowing to 180 passes -20.
                    Double originalWidthChange = value - drawingInfo.OriginalWidth;
                    drawingInfo.OriginalWidth = value;
                    OnPropertyChanged(PROPERTY_NAME_ORIGINAL_WIDTH);
                    // Must follow the store, since updateAnnotationRect rebuilds Width and Height
                    // from the new OriginalWidth and OriginalHeight and uses the difference to
                    // move X or Y by the alignment.
                    updateAnnotationRect(originalWidthChange, 0d);
                    // Runs last so the cap is compared with the width already stored; it acts only
                    // while editing.
                    updateOriginalMaxWidth();
                }
            }
        }

        /// <summary>
        /// AnnotationType == DocumentModel.Common.AnnotationTypes.Text のとき、 TextAlignment で整列するために折り返すテキストの高さを取得または設定するプロパティ。
        /// </summary>
        /// <remarks>
        /// 利用側は回転を考慮して使用すること。
        /// </remarks>
        public double OriginalHeight
        {
            get { return (m_drawingInfo as CDtTextAnnotationDrawingInfo).OriginalHeight; }
            set
            {
                CDtTextAnnotationDrawingInfo drawingInfo = m_drawingInfo as CDtTextAnnotationDrawingInfo;
                if (!Object.Equals(drawingInfo.OriginalHeight, value))
                {
                    // The height change goes in as the vertical argument with a zero width change,
                    // so only the 90 and 180 degree branches of updateAnnotationRect move the
                    // position for it.
                    Double originalHeightChange = value - drawingInfo.OriginalHeight;
                    drawingInfo.OriginalHeight = value;
                    OnPropertyChanged(PROPERTY_NAME_ORIGINAL_HEIGHT);
                    updateAnnotationRect(0d, originalHeightChange);
                    // Same order as the width setter: the position is updated first, then the
                    // height cap is checked against the stored height.
                    updateOriginalMaxHeight();
                }
            }
        }

        /// <summary>
        /// 内部テキストボックスの表示領域の高さを取得または設定する。
        /// </summary>
        /// <remarks>上下端で折り返したりしている内部テキストボックスの表示領域の高さを算出するため。</remarks>
        public double InnerTextBoxViewportHeight
        {
            get { return _innerTextBoxViewportHeight; }
            set
            {
                // The guard stops a repeated report of the same viewport height from raising
                // another notification.
                if (!Object.Equals(_innerTextBoxViewportHeight, value))
                {
                    _innerTextBoxViewportHeight = value;
                    OnPropertyChanged("InnerTextBoxViewportHeight");
                }
            }
        }

        /// <summary>
        /// 内部テキストボックスの拡張高さを取得または設定する。
        /// </summary>
        /// <remarks>上下端で折り返したりしている内部テキストボックスの拡張高さを算出するため。</remarks>
        public double InnerTextBoxExtentHeight
        {
            get { return _innerTextBoxExtentHeight; }
            set
            {
                // Same guard for the extent height, which the inner text box reports separately
                // from the viewport.
                if (!Object.Equals(_innerTextBoxExtentHeight, value))
                {
                    _innerTextBoxExtentHeight = value;
                    OnPropertyChanged("InnerTextBoxExtentHeight");
                }
            }
        }

        /// <summary>
        /// テキスト枠の可視性を取得または設定する。
        /// </summary>
        public Visibility TextVisibility
        {
            get { return _textVisibility; }
            set
            {
                // UpdateRenderData switches this between Visible and Hidden; in WPF Hidden keeps
                // the element's layout space, unlike Collapsed.
                if (!Object.Equals(_textVisibility, value))
                {
                    _textVisibility = value;
                    OnPropertyChanged("TextVisibility");
                }
            }
        }

        /// <summary>
        /// 線の種類を取得するプロパティ。
        /// </summary>
        public DoubleCollection LinePattern
        {
            // No setter: the dash pattern is read from the drawing info's shape settings on every
            // access.
            get { return this.m_drawingInfo.ShapeSettings.LinePattern; }
        }

        /// <summary>
        /// 線の太さを取得または設定するプロパティ。
        /// </summary>
        public Double LineThickness
        {
            get { return this.m_drawingInfo.ShapeSettings.LineThickness; }
            set
            {
                // Writes into the drawing info's shape settings, the same object
                // GetAnnotationSettings hands out through Clone(), so a thickness change becomes
                // part of the annotation itself.
                if (!Object.Equals(this.m_drawingInfo.ShapeSettings.LineThickness, value))
                {
                    this.m_drawingInfo.ShapeSettings.LineThickness = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_THICKNESS);
                }
            }
        }

        /// <summary>
        /// 線の色を取得または設定するプロパティ。
        /// </summary>
        public SolidColorBrush LineColor
        {
            get { return this._lineColor; }
            set
            {
                // Compared with a helper instead of Object.Equals, so two distinct brush objects
                // that the helper judges equal raise no notification. The colour is kept apart
                // from ShapeSettings, which lets UpdateRenderData show Transparent in move mode
                // without touching the stored line colour.
                if (!CDtRichTextBoxHelper.EqualsSolidColorBrush(this._lineColor, value))
                {
                    this._lineColor = value;
                    OnPropertyChanged(PROPERTY_NAME_LINE_COLOR);
                }
            }
        }

        /// <summary>
        /// 塗りつぶしの色を取得または設定するプロパティ。
        /// </summary>
        public SolidColorBrush FillColor
        {
            get { return this._fillColor; }
            set
            {
                // Kept apart from ShapeSettings for the same reason as LineColor; UpdateRenderData
                // sets it to Transparent or back to the stored fill.
                if (!CDtRichTextBoxHelper.EqualsSolidColorBrush(this._fillColor, value))
                {
                    this._fillColor = value;
                    OnPropertyChanged(PROPERTY_NAME_FILL_COLOR);
                }
            }
        }

        /// <summary>
        /// 回転角度を取得するプロパティ。
        /// </summary>
        public Double RotateAngle
        {
            get { return this.m_drawingInfo.RotateAngle; }
            private set
            {
                // Private setter, so rotation changes only inside this class. The value is written
                // into the drawing info that SetMaxExpandableRect, setOriginalMaxSize and
                // updateAnnotationRect branch on.
                if (!Object.Equals(this.m_drawingInfo.RotateAngle, value))
                {
                    this.m_drawingInfo.RotateAngle = value;
                    OnPropertyChanged(PROPERTY_NAME_ROTATE_ANGLE);
                }
            }
        }

        /// <summary>
        /// 回転する際の中心のX座標を取得するプロパティ。
        /// </summary>
        public Double RotateCenterX
        {
            get { return this.m_drawingInfo.RotateCenterX; }
            private set
            {
                // The rotation centre is stored on the drawing info and, like RotateAngle, can be
                // set only from within this class.
                if (!Object.Equals(this.m_drawingInfo.RotateCenterX, value))
                {
                    this.m_drawingInfo.RotateCenterX = value;
                    OnPropertyChanged(PROPERTY_NAME_ROTATE_CENTER_X);
                }
            }
        }

        /// <summary>
        /// 回転する際の中心のY座標を取得するプロパティ。
        /// </summary>
        public Double RotateCenterY
        {
            get { return this.m_drawingInfo.RotateCenterY; }
            private set
            {
                if (!Object.Equals(this.m_drawingInfo.RotateCenterY, value))
                {
                    this.m_drawingInfo.RotateCenterY = value;
                    OnPropertyChanged(PROPERTY_NAME_ROTATE_CENTER_Y);
                }
            }
        }

        /// <summary>
        /// テキストを編集中かを取得するプロパティ。
        /// </summary>
        /// <value>true :テキストを編集中であることを表します。 false：テキストを編集していないことを表します。</value>
        public Boolean IsEditing
        {
            get { return this._isEditing; }
            private set
            {
                // Set to true by StartTextEdit and to false by CompleteTextEdit. While it is true,
                // GetAnnotationSettings reads from the live rich text box, updateAnnotationRect
                // runs even during a resize, and the OriginalMaxWidth and OriginalMaxHeight caps
                // are enforced.
                if (!Object.Equals(this._isEditing, value))
                {
                    this._isEditing = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_EDITING);
                }
            }
        }

        /// <summary>
        /// キャレットのインデックスを取得するプロパティ。
        /// </summary>
        public int CaretIndex
        {
            get { return this._caretIndex; }
            private set
            {
                // When StartTextEdit derives this from the text, it counts text elements rather
                // than chars, so a surrogate pair counts as one position.
                if (!Object.Equals(this._caretIndex, value))
                {
                    this._caretIndex = value;
                    OnPropertyChanged(PROPERTY_NAME_CARET_INDEX);
                }
            }
        }

        /// <summary>
        /// 選択開始位置を取得するプロパティ。
        /// </summary>
        public int SelectionStartIndex
        {
            get { return this._selectionStartIndex; }
            private set
            {
                // -1 marks no selection; the constructor and StartTextEdit both use it when no
                // valid start index is given.
                if (!Object.Equals(this._selectionStartIndex, value))
                {
                    this._selectionStartIndex = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTION_START_INDEX);
                }
            }
        }

        /// <summary>
        /// リッチテキストを段落ごとの設定情報で取り出したものを取得または設定する。
        /// </summary>
        /// <value>object(List)型</value>
        /// <remarks>IDtRichTextFileSetter.RichTextFileEditParagraphList プロパティで取得したい場合はこの形式で。</remarks>
        public object ParagraphList
        {
            get { return (m_drawingInfo as CDtTextAnnotationDrawingInfo).RichTextInfo.ParagraphList; }
            set
            {
                CDtTextAnnotationDrawingInfo annotationInfo = m_drawingInfo as CDtTextAnnotationDrawingInfo;
                // Any value that is not a List<CDtRichTextParagraphInfo> becomes null through the
                // as cast and is passed to SetParagraphList as null. Unlike the other setters,
                // this one raises no change notification.
                IList<CDtRichTextParagraphInfo> paragraphList = value as List<CDtRichTextParagraphInfo>;
                annotationInfo.RichTextInfo.SetParagraphList(paragraphList);
            }
        }

        /// <summary>
        /// リッチテキスト描画データを取得または設定する。
        /// </summary>
        public CDtRichTextDrawData RichTextDrawData
        {
            get { return this._richTextDrawData; }
            set
            {
                // Object.Equals defers to the draw data type's own Equals, so the result depends
                // on whether that type overrides it; otherwise only the same instance counts as
                // unchanged.
                if (!Object.Equals(this._richTextDrawData, value))
                {
                    this._richTextDrawData = value;
                    OnPropertyChanged("RichTextDrawData");
                }
            }
        }

        /// <summary>
        /// 最初の段落のテキスト整列方法を取得または設定する。
        /// </summary>
        public TextAlignment? FirstParagraphTextAlignment
        {
            get
            {
                return _firstParagraphTextAlignment;
            }
            set
            {
                if (!Object.Equals(_firstParagraphTextAlignment, value))
                {
                    _firstParagraphTextAlignment = value;
                    // setOriginalMaxSize runs before the notification because the maximum width
                    // depends on the alignment, so the OriginalMaxWidth and OriginalMaxHeight
                    // notifications fire before this one. Setting null makes setOriginalMaxSize do
                    // nothing and leaves the previous maximums in place.
                    setOriginalMaxSize();
                    OnPropertyChanged("FirstParagraphTextAlignment");
                }
            }
        }

        /// <summary>
        /// コンストラクタ。(仮設定中で使用させないために用意した。)
        /// </summary>
        [ExcludeFromCodeCoverage]
        private CDtTextAnnotationViewModel()
        {
            try
            {
                // Only logs; every field keeps its default and the drawing info stays unset, so
                // the members that cast it cannot be used on such an instance.
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_information">格納情報</param>
        internal CDtTextAnnotationViewModel(CDtTextAnnotationDrawingInfo i_information)
        {
            try
            {
                // Start and end logging are paired through try/finally, so the end entry is
                // written even if a step throws.
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                "Argument = {0}", i_information);

                // 初期化
                _originalMaxHeight = Double.PositiveInfinity;
                // Positive infinity means no wrap limit yet; setOriginalMaxSize replaces it once
                // both an expandable area and a first-paragraph alignment are known.
                _originalMaxWidth = Double.PositiveInfinity;

                // 格納情報を設定
                m_drawingInfo = i_information;

                // 可視性
                _textVisibility = Visibility.Visible;

                // 正しい線の色
                _lineColor = m_drawingInfo.ShapeSettings.LineColor;
                // Display colours start from the shape settings' brushes, which UpdateRenderData
                // may later swap for Transparent. The selection start is initialised to -1, the
                // no-selection marker.
                _fillColor = m_drawingInfo.ShapeSettings.FillColor;

                // 選択開始文字数
                _selectionStartIndex = -1;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// プロパティの値を表す文字列を返します。
        /// </summary>
        /// <returns>プロパティの値を表す文字列</returns>
        public override string ToString()
        {
            // Invariant culture keeps number formatting independent of the UI culture, so log
            // lines read the same on every machine. It reads OriginalWidth and the other casting
            // getters, so it shares their drawing info requirement.
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "Base: {0} ", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, "OriginalMaxWidth: {0} ", this.OriginalMaxWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "OriginalMaxHeight: {0} ", this.OriginalMaxHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "OriginalWidth: {0} ", this.OriginalWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "OriginalHeight: {0} ", this.OriginalHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "TextVisibility: {0} ", this.TextVisibility)
                .AppendFormat(CultureInfo.InvariantCulture, "LinePattern: {0} ", this.LinePattern)
                .AppendFormat(CultureInfo.InvariantCulture, "LineThickness: {0} ", this.LineThickness)
                .AppendFormat(CultureInfo.InvariantCulture, "LineColor: {0} ", this.LineColor)
                .AppendFormat(CultureInfo.InvariantCulture, "FillColor: {0} ", this.FillColor)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateAngle: {0} ", this.RotateAngle)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateCenterX: {0} ", this.RotateCenterX)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateCenterY: {0} ", this.RotateCenterY)
                .AppendFormat(CultureInfo.InvariantCulture, "IsEditing: {0} ", this.IsEditing)
                .AppendFormat(CultureInfo.InvariantCulture, "CaretIndex: {0} ", this.CaretIndex)
                .AppendFormat(CultureInfo.InvariantCulture, "SelectionStartIndex: {0} ", this.SelectionStartIndex)
                .AppendFormat(CultureInfo.InvariantCulture, "IsLastEditedAnnotationEditor: {0} ", this.IsLastEditedAnnotationEditor)
                .AppendFormat(CultureInfo.InvariantCulture, "InnerTextBoxViewportHeight: {0} ", this.InnerTextBoxViewportHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "InnerTextBoxExtentHeight: {0} ", this.InnerTextBoxExtentHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "RichTextDrawData: {0} ", this.RichTextDrawData)
                .AppendFormat(CultureInfo.InvariantCulture, "FirstParagraphTextAlignment: {0} ", this.FirstParagraphTextAlignment)
            .ToString();
        }

        /// <summary>
        /// テキスト編集を開始する。
        /// </summary>
        /// <param name="i_caretIndex">キャレットのインデックス</param>
        /// <param name="i_selectionStartIndex">選択開始インデックス</param>
        /// <param name="i_expandableArea">拡張の最大サイズ（テキスト入力欄が拡張するとき、入力枠の大きさ）</param>
        public void StartTextEdit(int i_caretIndex, int i_selectionStartIndex, Rect i_expandableArea)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                "Argument = {0}, {1}, {2}", i_caretIndex, i_selectionStartIndex, i_expandableArea);

                // The whole setup is skipped when editing is already on, so a second call keeps
                // the first call's caret, selection and expandable area and only reasserts
                // IsEditing.
                if (!this.IsEditing)
                {
                    // An empty area skips the check and leaves the previous expandable rectangle
                    // and maximum sizes unchanged.
                    if (!i_expandableArea.IsEmpty)
                    {
                        // ⇓ アノテーションの外接矩形（編集時ではないので。）。
                        Rect inkAnnotationBoundingRect = new Rect(m_drawingInfo.X, m_drawingInfo.Y, m_drawingInfo.Width, m_drawingInfo.Height);

                        // The box checked is the stored annotation rectangle, not an editing one.
                        // Editing is refused only when the area and the box share nothing: an area
                        // of (0,0,600,800) with the box at (650,10,50,20) throws, while a box
                        // lying half outside the area still passes.
                        if (!i_expandableArea.Contains(inkAnnotationBoundingRect) && !i_expandableArea.IntersectsWith(inkAnnotationBoundingRect))
                        {
                            // [拡張領域内にテキスト情報が無い場合] かつ [交差しているものが無い場合] はテキストの編集を行わない
                            InvalidOperationException exception = new InvalidOperationException("Not editable, text is not in i_expandableArea");
                            s_logger.LogError("{0}", exception.Message);
                            // The throw leaves IsEditing false and the caret, selection and area
                            // as they were, since none of them has been set yet.
                            throw exception;
                        }

                        // Recomputes the maximum wrap size from this area before the caret and
                        // selection are set and before the render mode is refreshed.
                        SetMaxExpandableRect(i_expandableArea);
                    }

                    // キャレットのインデックスを変更
                    if (0 <= i_caretIndex)
                    {
                        this.CaretIndex = i_caretIndex;
                    }
                    else
                    {
                        // 引数の場所にキャレットを配置できない場合。（扱うのが PDF の描画範囲外のアノテーションなので、）

                        // テキストの最後の文字の次に配置。
                        StringInfo chars = new StringInfo(this.Text.Replace("\n", String.Empty));
                        // A negative index means no caret position was given, so the caret goes
                        // after the text. Line feeds are stripped first so they are not counted,
                        // and StringInfo counts text elements: for "ab\ncd" it gives 4, which
                        // places the caret after 'd'. Carriage returns are not stripped.
                        this.CaretIndex = chars.LengthInTextElements;
                    }

                    // 選択開始位置変更
                    if (0 <= i_selectionStartIndex)
                    {
                        this.SelectionStartIndex = i_selectionStartIndex;
                    }
                    else
                    {
                        // Any negative start is normalised to -1; the render data is then
                        // refreshed with None, so the mode is taken from the annotation's current
                        // state before IsEditing turns true.
                        this.SelectionStartIndex = -1;
                    }


                    //全体描画モードとする
                    this.UpdateRenderData(CDtAbstractAnnotationViewModel.DtRenderMode.None);
                }

                // 編集中に設定
                this.IsEditing = true;
            }
            finally
            {
                // Written in finally, so the end entry also appears when the area check throws.
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// テキスト編集を完了する。
        /// </summary>
        public void CompleteTextEdit()
        {
            try
            {
                // Only clears the editing flag. The caret, selection, expandable area and maximum
                // sizes keep their values, and the next StartTextEdit sets them again.
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // 編集中を解除します。                
                this.IsEditing = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// テキストアノテーションに関する設定を取得する。
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">不正なプロパティ値を補正して返すか</param>
        /// <returns>テキストアノテーション設定</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(Boolean i_isAdjustInvalidProperty)
        {
            // Declared outside the try block so the finally block can log whatever was built,
            // including null if construction fails early.
            CDtTextAnnotationSettings settings = null;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                          "Argument1 = {0}", i_isAdjustInvalidProperty);

                settings = new CDtTextAnnotationSettings();
                // Author is always copied; the text fields come from different sources depending
                // on whether editing is in progress.
                settings.Author = this.Author;

                // While editing, the text settings come from the rich text box view model instead
                // of the stored rich text info.
                if (IsEditing)
                {
                    // テキストの設定
                    settings.TextProperty = RichTextBoxViewModel.GetTextPropertySettings();

                    // テキストの整列方法を取得
                    settings.TextAlignment = RichTextBoxViewModel.GetTextAlignment();

                    // テキストの行間取得
                    var textLineHeight = RichTextBoxViewModel.GetTextLineHeight();
                    // A null line height becomes NaN rather than zero, so callers must test it
                    // with Double.IsNaN, because NaN never equals itself under ==. A present value
                    // is converted from device pixels to points for the settings model.
                    if (textLineHeight != null)
                    {
                        // 取得したテキストの行間を格納(受け渡し用モデルへ格納するため、ポイント単位へ変換)
                        settings.TextLineHeight = CDtDataConvertCommon.ConvertDevPixelToPoint((Double)textLineHeight);
                    }
                    else
                    {
                        settings.TextLineHeight = Double.NaN;
                    }
                }
                else
                {
                    // Outside editing, the stored rich text info and its invalid-property flags
                    // are used. For a drawing info that is not a text one, both stay at null and
                    // None, and GetRichTextPropertySettings decides what that produces.
                    CDtTextAnnotationDrawingInfo drawingInfo = m_drawingInfo as CDtTextAnnotationDrawingInfo;
                    CDtRichTextInfo richTextInfo = null;
                    DtInvalidTextPropertyFlags invalidTextPropertyFlags = DtInvalidTextPropertyFlags.None;
                    if (drawingInfo != null)
                    {
                        richTextInfo = drawingInfo.RichTextInfo;
                        invalidTextPropertyFlags = drawingInfo.InvalidTextPropertyFlags;
                    }
                    CDtRichTextPropertySettings richTextPropSettings = GetRichTextPropertySettings(i_isAdjustInvalidProperty, richTextInfo, invalidTextPropertyFlags);
                    // A null result leaves TextProperty, TextAlignment and TextLineHeight at
                    // whatever CDtTextAnnotationSettings starts them with.
                    if (richTextPropSettings != null)
                    {
                        settings.TextProperty = richTextPropSettings.TextFontPropertySettings;
                        settings.TextAlignment = richTextPropSettings.TextAlignment;
                        settings.TextLineHeight = richTextPropSettings.LineHeight;
                    }
                }

                settings.ColorOpacity = Opacity;
                // The shape settings are passed through Clone() instead of handing out the drawing
                // info's own instance.
                settings.ShapeSettings = this.m_drawingInfo.ShapeSettings.Clone();
                settings.AnnotationType = this.AnnotationType;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                        "Return = {0}", settings);
            }
            return settings;
        }

        /// <summary>
        /// リサイズ開始処理を行います。
        /// </summary>
        /// <param name="i_resizableArea">リサイズが可能な領域</param>
        internal override void StartResize(Rect i_resizableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtTextAnnotationViewModel." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_resizableArea);
                // The as cast is checked here: for a non-text drawing info the Undo/Redo snapshot
                // is skipped, but the base resize still starts.
                CDtTextAnnotationDrawingInfo info = this.m_drawingInfo as CDtTextAnnotationDrawingInfo;

                // Undo/Redo用の値
                if (info != null)
                {
                    // The snapshot is taken before base.StartResize, so it holds the sizes from
                    // before the drag; CancelResize restores these four values. The maximums come
                    // from the view model, and the width and height come from the drawing info.
                    this.m_beforeOriginalMaxWidth = OriginalMaxWidth;
                    this.m_beforeOriginalMaxHeight = OriginalMaxHeight;
                    this.m_beforeOriginalWidth = info.OriginalWidth;
                    this.m_beforeOriginalHeight = info.OriginalHeight;
                }

                // 基底クラスの処理
                base.StartResize(i_resizableArea);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtTextAnnotationViewModel." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 最大のリサイズ領域を設定する。
        /// </summary>
        /// <param name="i_resizableArea">リサイズ領域</param>
        internal void SetMaxResizeRect(Rect i_resizableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtTextAnnotationViewModel." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_resizableArea);
               
                // Only stored here; ResizeAnnotation uses it as the outer bound for TextBox and
                // StickyNoteM annotations on the first call of a drag.
                m_outerResizableArea = i_resizableArea;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtTextAnnotationViewModel." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }

        }
        
        /// <summary>
        /// 水平方向と垂直方向に移動量のパラメータのサイズでアノテーションをリサイズ。
        /// </summary>
        /// <param name="i_horizontalChange">水平方向に移動量</param>
        /// <param name="i_verticalChange">垂直方向に移動量</param>
        /// <param name="i_resizingHandle">調整ハンドルの位置</param>
        /// <param name="i_isShiftKeyDown">シフトキーのフラグ</param>
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, Selnevel.elroVo.Editor.Annotation.DataConvert.DtResizeHandleType i_resizingHandle, Boolean i_isShiftKeyDown)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                "Argument = {0}, {1}, {2}, {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);

                // When IsResizable is false nothing happens at all, and IsResizing is not set
                // either.
                if (this.IsResizable)
                {
                    // The resizable area is computed once per drag, on the first call. TextBox and
                    // StickyNoteM are bounded by the area from SetMaxResizeRect with a zero
                    // minimum size; other types are bounded by the moving view rectangle and their
                    // minimum annotation size. Setting IsResizing afterwards stops later calls in
                    // the same drag from recomputing it.
                    if (!IsResizing)
                    {
                        // リサイズ可能領域を算出する。
                        if ((this.m_drawingInfo.AnnotationType == PDFModelCommon.AnnotationTypes.TextBox) ||
                            (this.m_drawingInfo.AnnotationType == PDFModelCommon.AnnotationTypes.StickyNoteM))
                        {
                            // アノテーションの最小サイズは問わないが、アノテーション単体移動は行う。

                            // リサイズ可能領域に今回のリサイズ開始で座標設定を行わない値を代入することで移動を禁止する。

                            // リサイズ可能領域を算出する。
                            m_resizableArea = GetResizableArea(m_resizableArea,
                                                               m_outerResizableArea,
                                                               i_resizingHandle,
                                                               new Size(0, 0));
                        }
                        else
                        {
                            // リサイズ可能領域を算出する。
                            m_resizableArea = GetResizableArea(m_resizableArea,
                                                               GetMovingViewRect(),
                                                               i_resizingHandle,
                                                               this.m_drawingInfo.MinimumAnnotationSize);
                        }
                    }
                    IsResizing = true;
                    bool propUpdated = false;

                    // Math.Floor followed by % 90 gives 0 for 0, 90, 180 and 270, and also for
                    // -90, because C# gives the remainder the dividend's sign. An angle of 45.7
                    // floors to 45 and gives 45, while 90.5 floors to 90 and gives 0, so it is
                    // treated as upright.
                    switch ((int)Math.Floor(RotateAngle) % 90)
                    {
                        // 旋回0,180,90,270度の場合は両立可
                        case 0:
                            // Shiftキーが押されているかの判定
                            if (!i_isShiftKeyDown)
                            {
                                // 押されていない場合、通常のリサイズ
                                Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                // For upright rotations every handle resizes freely; holding Shift
                                // keeps the aspect ratio instead.
                                propUpdated = true;
                            }
                            else
                            {
                                // 押されている場合、縦横比を固定しリサイズ
                                ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                propUpdated = true;
                            }
                            break;
                    }
                    // For a tilted annotation only the four edge-centre handles resize, always
                    // with a fixed aspect ratio. Corner handles change nothing and skip the
                    // original-size update below.
                    if (!propUpdated)
                    {
                        switch (i_resizingHandle)
                        {
                            case Selnevel.elroVo.Editor.Annotation.DataConvert.DtResizeHandleType.BottomCenter:   // 下部サイズ調整ハンドルの場合
                            case Selnevel.elroVo.Editor.Annotation.DataConvert.DtResizeHandleType.LeftCenter:     // 左部サイズ調整ハンドルの場合
                            case Selnevel.elroVo.Editor.Annotation.DataConvert.DtResizeHandleType.RightCenter:    // 右部サイズ調整ハンドルの場合
                            case Selnevel.elroVo.Editor.Annotation.DataConvert.DtResizeHandleType.TopCenter:      // 上部サイズ調整ハンドルの場合
                                // リサイズを行います。
                                ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                propUpdated = true;
                                break;
                        }
                    }
                    // リサイズの際origin矩形方がサイズが小さくなるため値調整を行わない
                    if (propUpdated)
                    {
                        // GetRotatedSize turns the new page-aligned Width and Height back into
                        // unrotated original sizes. OriginalMaxWidth is set first so that
                        // updateOriginalMaxWidth, run from the OriginalWidth setter, sees the new
                        // maximum. IsResizing is already true here, so updateAnnotationRect moves
                        // X and Y only if editing is on.
                        Size rotatedSize = CDtAbstractAnnotationViewModel.GetRotatedSize(OriginalWidth, OriginalHeight, Width, Height, RotateAngle);
                        OriginalMaxWidth = rotatedSize.Width;
                        OriginalWidth = rotatedSize.Width;
                        OriginalHeight = rotatedSize.Height;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// アノテーションの大きさを変更する。
        /// </summary>
        /// <param name="i_sender">リサイズイベント発生元</param>
        /// <param name="i_args">リサイズイベント送付情報</param>
        public void ChangeAnnotationSize(Object i_sender, Controls.CDtThumbSizeChangeRequestEventArgs i_args)
        {
            try
            {
                // The maximum is raised first when the requested width exceeds it, so it never
                // sits below the width: a maximum of 100 with a width of 150 gives 150 and 150,
                // while a width of 80 leaves the maximum at 100. The OriginalWidth setter then
                // repositions the box and, while editing, may lower the maximum back to the page
                // limit.
                if (this.OriginalMaxWidth < i_args.Width)
                {
                    this.OriginalMaxWidth = i_args.Width;
                }
                this.OriginalWidth = i_args.Width;

                // Same order for the height, so updateOriginalMaxHeight compares against the
                // already raised maximum.
                if (this.OriginalMaxHeight < i_args.Height)
                {
                    this.OriginalMaxHeight = i_args.Height;
                }
                this.OriginalHeight = i_args.Height;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }
        #region Override

        /// <summary>
        /// リサイズする際にCenceledFlagがFalseの場合のみリサイズを行います。
        /// CenceledFlagがTrueの場合はプロパティを前のサイズを復元して終了します。
        /// </summary>
        internal override void CancelResize()
        {
            try
            {
                // Restores the four values that StartResize snapshotted, so it depends on
                // StartResize having run for this resize. The maximums are restored before the
                // width and height, so the OriginalWidth and OriginalHeight setters compare
                // against the restored maximums.
                CDtDefines.LOGGER.LogFunctionStart("CDtTextAnnotationViewModel." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // リサイズが可能な場合
                if (this.IsResizable)
                {
                    // 旋回前の最大幅／最大高さを戻す
                    if(m_beforeOriginalMaxWidth != OriginalMaxWidth)
                    {
                        OriginalMaxWidth = m_beforeOriginalMaxWidth;
                    }
                    // Each value is compared before it is assigned, so unchanged sizes do not
                    // rerun the setters' repositioning. A NaN snapshot always compares unequal
                    // here, but the setter's Object.Equals guard then blocks it.
                    if (m_beforeOriginalMaxHeight != OriginalMaxHeight)
                    {
                        OriginalMaxHeight = m_beforeOriginalMaxHeight;
                    }
                    if (m_beforeOriginalWidth != OriginalWidth)
                    {
                        // Restoring goes through the OriginalWidth setter, so for Text annotations
                        // updateAnnotationRect moves X and Y by the difference only while editing
                        // or when IsResizing has already been cleared.
                        OriginalWidth = m_beforeOriginalWidth;
                    }
                    if (m_beforeOriginalHeight != OriginalHeight)
                    {
                        OriginalHeight = m_beforeOriginalHeight;
                    }
                }

                // 基底クラスのメソッドを実行し、プロパティの更新を行います。
                base.CancelResize();
            }
            finally
            {
                // The base cancel runs after these restores and is reached even when IsResizable
                // is false.
                CDtDefines.LOGGER.LogFunctionEnd("CDtTextAnnotationViewModel." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region private

        /// <summary>
        /// 拡張の最大サイズ（テキスト入力欄が拡張するとき、入力枠の大きさ）を設定する（回転も計算する）。
        /// </summary>
        /// <param name="i_originalPageSize">拡張の最大サイズ（テキスト入力欄が拡張するとき、入力枠の大きさ）</param>
        internal void SetMaxExpandableRect(Rect i_originalPageSize)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                "Argument1 = {0}", i_originalPageSize);

                // Exact comparisons: only 0, 90, 180 and 270 degrees update the area. Any other
                // angle keeps the previous expandable rectangle, which may still be Rect.Empty.
                if ((this.RotateAngle == 0) || (this.RotateAngle == 180))
                {
                    this.m_originalEditTextExpandable = i_originalPageSize;
                }
                else if ((this.RotateAngle == 90) || (this.RotateAngle == 270))
                {
                    // At 90 or 270 degrees, width and height are swapped into the text's own frame
                    // and the origin is reset to 0,0, which drops the area's offset:
                    // (50,20,600,800) becomes (0,0,800,600).
                    this.m_originalEditTextExpandable = new Rect(0, 0, i_originalPageSize.Height, i_originalPageSize.Width);
                }

                // Called even when the angle matched no branch, so the maximums are recomputed
                // from the previous rectangle together with the current position and alignment.
                setOriginalMaxSize();
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// m_originalEditTextExpandable, RotateAngle, X, Y, Width, Height, OriginalWidth, OriginalHeight, FirstParagraphTextAlignment, m_editTextExpandableMaxWidthWithinPage, m_editTextExpandableMaxHeightWithinPage プロパティを設定する。
        /// </summary>
        /// <remarks>編集するときの原点 OriginalWidth のサイズの矩形で、縦横比は回転以外で変わらないこと前提。</remarks>
        private void setOriginalMaxSize()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // Rect.Empty is the not-yet-set marker. Until SetMaxExpandableRect stores a real
                // area, and whenever the alignment is null, the maximums keep their previous
                // values, which is positive infinity right after construction.
                if (this.m_originalEditTextExpandable != Rect.Empty)
                {
                    if (this.FirstParagraphTextAlignment != null)
                    {
                        // 横方向/縦方向の枠から左余白に相当する部分の水平／垂直方向座標。
                        Double outerRectVLeftLength = this.X;
                        // This is the box's leading edge in the text's own direction. Upright it
                        // is X, and at 90 degrees it is Y; at 180 and 270 degrees it is measured
                        // back from the area's right edge because the direction is reversed. With
                        // Right 600, X 100 and OriginalWidth 200 at 180 degrees it is 600 - 300 =
                        // 300.
                        if (this.RotateAngle == 90)
                        {
                            outerRectVLeftLength = this.Y;
                        }
                        else if (this.RotateAngle == 180)
                        {
                            outerRectVLeftLength = m_originalEditTextExpandable.Right - (this.X + this.OriginalWidth);
                        }
                        else if (this.RotateAngle == 270)
                        {
                            outerRectVLeftLength = m_originalEditTextExpandable.Right - (this.Y + this.OriginalWidth);
                        }

                        // 編集時の拡張できる領域の幅。
                        // emptyのままだと m_editTextExpandableMaxWidthWithinPage, m_editTextExpandableMaxHeightWithinPage の原寸換算・適用前の値になる。
                        Double originalEditTextExpandableWidthWithoutRotate = 0d;
                        if (this.FirstParagraphTextAlignment != null)
                        {
                            // Left and Justify grow rightwards, Right grows leftwards, and Center
                            // grows both ways, limited by the nearer edge. With an area from 0 to
                            // 600, a leading edge of 100 and a width of 200, Left gives 500 and
                            // Right gives 300. Center has 200 to the left and 400 to the right of
                            // its centre at 200, so it gives 400.
                            switch ((TextAlignment)this.FirstParagraphTextAlignment)
                            {
                                case TextAlignment.Left:
                                case TextAlignment.Justify:
                                    // 左揃え
                                    // 余白を足した矩形で中央にある枠から外枠の右側に広げられる幅。
                                    originalEditTextExpandableWidthWithoutRotate = m_originalEditTextExpandable.Right - outerRectVLeftLength;

                                    break;
                                case TextAlignment.Right:
                                    // 右揃え
                                    // 余白を足した矩形で中央にある枠から外枠の左側に広げられる幅。
                                    originalEditTextExpandableWidthWithoutRotate = (outerRectVLeftLength + this.OriginalWidth) - m_originalEditTextExpandable.Left;

                                    break;
                                case TextAlignment.Center:
                                    // 中央揃え
                                    // 余白を足した矩形で中央にある枠から外枠の左側／右側に広げられる幅のうち小さい方。
                                    Double fromCenterToLeft = (outerRectVLeftLength + this.OriginalWidth / 2) - m_originalEditTextExpandable.Left;
                                    Double fromCenterToRight = m_originalEditTextExpandable.Right - (outerRectVLeftLength + this.OriginalWidth / 2);
                                    // Doubling the smaller side keeps the box centred on the same
                                    // point without crossing either edge of the area.
                                    originalEditTextExpandableWidthWithoutRotate = Math.Min(fromCenterToLeft, fromCenterToRight) * 2;

                                    break;
                            }
                        }

                        // The height limit is the full area height for every alignment. The limits
                        // are then assigned through the OriginalMaxWidth and OriginalMaxHeight
                        // properties, not the fields, so bound views are notified of the new
                        // editing frame.
                        m_editTextExpandableMaxWidthWithinPage = originalEditTextExpandableWidthWithoutRotate;
                        m_editTextExpandableMaxHeightWithinPage = m_originalEditTextExpandable.Height;

                        //新しく編集を開始する時点での編集枠設定のため、editTextExpandableMaxWidth値の変更だけではOriginalMaxWidth値の変更監視が動かないため
                        OriginalMaxWidth = m_editTextExpandableMaxWidthWithinPage;
                        OriginalMaxHeight = m_editTextExpandableMaxHeightWithinPage;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 内部処理用レンダリングデータの更新処理。
        /// </summary>
        /// <param name="i_renderMode">描画モード</param>
        protected override void UpdateRenderData(CDtAbstractAnnotationViewModel.DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}", i_renderMode);

                // A null drawing info skips every display change.
                if (m_drawingInfo != null)
                {
                    switch (this.m_drawingInfo.AnnotationType)
                    {
                        // Only FreeText, TextBox and StickyNoteM annotations change display state
                        // here; other types are left unchanged.
                        case PDFModelCommon.AnnotationTypes.FreeText:     // テキストアノテーションの場合
                        case PDFModelCommon.AnnotationTypes.TextBox:    // テキストボックスの場合
                        case PDFModelCommon.AnnotationTypes.StickyNoteM:     // テキスト＋枠線＋塗り潰しの場合
                            CDtAbstractAnnotationViewModel.DtRenderMode renderMode = i_renderMode;
                            // Passing None means the mode is derived from the annotation's own
                            // current state; any other value is used as given. StartTextEdit
                            // relies on this by passing None.
                            if (CDtAbstractAnnotationViewModel.DtRenderMode.None.Equals(renderMode))
                            {
                                //None値以外が指定された場合は引数の値で[アノテーションの整形情報]と[テキストブロックの表示情報]を作成
                                //None値が指定された場合は自身のアノテーションの状態で[アノテーションの整形情報]と[テキストブロックの表示情報]を作成
                                renderMode = GetCurrentRenderMode();
                            }
                            // Modes other than None, MoveMode and ResizeMode change nothing.
                            switch (renderMode)
                            {
                                case CDtAbstractAnnotationViewModel.DtRenderMode.None:       // 全体描画モードの場合
                                    // Full drawing shows the text and resets the display colours
                                    // to the shape settings, which undoes any Transparent set
                                    // during a move.
                                    this.TextVisibility = Visibility.Visible;

                                    // 通常の線の色を代入
                                    this.LineColor = this.m_drawingInfo.ShapeSettings.LineColor;
                                    this.FillColor = this.m_drawingInfo.ShapeSettings.FillColor;
                                    break;
                                case CDtAbstractAnnotationViewModel.DtRenderMode.MoveMode:   // [アノテーション移動モード]の場合
                                    // 編集対象のインスタンスでない、かつ、最終編集アノテーションエディタでない場合は
                                    // 描画を行わない
                                    if (!IsLastEditedAnnotationEditor)
                                    {
                                        // During a move the text is hidden unless this is the last
                                        // edited editor. For shapes without a border line, frame
                                        // and fill become Transparent. With a border the current
                                        // colours stay, and they can still be Transparent from an
                                        // earlier move until a None render resets them.
                                        this.TextVisibility = Visibility.Hidden;

                                        if (PDFModelCommon.LineTypes.None.Equals(m_drawingInfo.ShapeSettings.LineType))
                                        {
                                            this.LineColor = Brushes.Transparent;
                                            this.FillColor = Brushes.Transparent;
                                        }
                                    }
                                    break;
                                case CDtAbstractAnnotationViewModel.DtRenderMode.ResizeMode: // [アノテーションリサイズモード]の場合
                                    // 編集対象のインスタンスでない、かつ、最終編集アノテーションエディタでない場合は
                                    // 描画を行わない
                                    if (!IsLastEditedAnnotationEditor)
                                    {
                                        // Resize mode hides the text but restores the stored
                                        // colours, so a box being resized shows its frame and fill
                                        // without text.
                                        this.TextVisibility = Visibility.Hidden;
                                        this.LineColor = this.m_drawingInfo.ShapeSettings.LineColor;
                                        this.FillColor = this.m_drawingInfo.ShapeSettings.FillColor;
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// アノテーションサイズを更新する。
        /// </summary>
        /// <param name="i_originalWidthChange">元画像の幅</param>
        /// <param name="i_originalHeightChange">元画像の高さ</param>
        private void updateAnnotationRect(double i_originalWidthChange, double i_originalHeightChange)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                               "Argument = {0}, {1}", i_originalWidthChange, i_originalHeightChange);
                // Applies only to annotations of type Text; for other types position and size are
                // not touched here.
                if (this.AnnotationType.Equals(PDFModelCommon.AnnotationTypes.Text))
                {
                    // Skipped only when resizing without editing, as during ResizeAnnotation's own
                    // OriginalWidth and OriginalHeight writes.
                    if (IsEditing || !IsResizing)
                    {
                        // 座標
                        Double translationX = 0d;
                        Double translationY = 0d;
                        // The shift keeps the edge that the alignment anchors fixed on the page.
                        // Upright, left-aligned text grows to the right with no shift;
                        // right-aligned text moves X back by the whole change, and centred text by
                        // half. Widening a right-aligned box by 40 moves X by -40. A null
                        // alignment behaves like left at 0 and 90 degrees.
                        if (RotateAngle == 0)
                        {
                            // 右揃え
                            if (this.FirstParagraphTextAlignment == TextAlignment.Right)
                            {
                                translationX -= i_originalWidthChange;
                            }
                            // 中央揃え
                            else if (this.FirstParagraphTextAlignment == TextAlignment.Center)
                            {
                                translationX -= i_originalWidthChange / 2;
                            }
                        }
                        else if (RotateAngle == 90)
                        {
                            // At 90 degrees, height growth extends to the left on the page, so X
                            // moves back by the whole height change; the width change shifts Y for
                            // right and centre alignment.
                            translationX -= i_originalHeightChange;

                            // 右揃え
                            if (this.FirstParagraphTextAlignment == TextAlignment.Right)
                            {
                                translationY -= i_originalWidthChange;
                            }
                            // 中央揃え
                            else if (this.FirstParagraphTextAlignment == TextAlignment.Center)
                            {
                                translationY -= i_originalWidthChange / 2;
                            }
                        }
                        else if (RotateAngle == 180)
                        {
                            // At 180 degrees, height growth moves Y back, and the text's left edge
                            // lies on the page's right. Left, Justify and null alignment therefore
                            // shift X by the whole width change, Center by half, and Right not at
                            // all.
                            translationY -= i_originalHeightChange;
                            // 左揃え
                            if (this.FirstParagraphTextAlignment != TextAlignment.Right)
                            {
                                if (this.FirstParagraphTextAlignment == TextAlignment.Center)
                                {
                                    translationX -= i_originalWidthChange / 2;
                                }
                                else
                                {
                                    translationX -= i_originalWidthChange;
                                }
                            }
                        }
                        else if (RotateAngle == 270)
                        {
                            // 左揃え
                            if (this.FirstParagraphTextAlignment != TextAlignment.Right)
                            {
                                // At 270 degrees only Y moves, by the same alignment rule as X at
                                // 180 degrees; a height change moves nothing.
                                if (this.FirstParagraphTextAlignment == TextAlignment.Center)
                                {
                                    translationY -= i_originalWidthChange / 2;
                                }
                                else
                                {
                                    translationY -= i_originalWidthChange;
                                }
                            }
                        }
                        // Angles that are not exactly 0, 90, 180 or 270 leave both shifts at zero,
                        // although the size below is still recomputed.
                        X += translationX;
                        Y += translationY;

                        // サイズ。
                        RectangleGeometry rotatedGeometry = new RectangleGeometry(new Rect(0, 0, OriginalWidth, OriginalHeight));
                        // RotateTransform turns the unrotated box about its origin, and Bounds
                        // gives the axis-aligned box around the result: 200 by 50 at 90 degrees
                        // becomes 50 by 200, and at 45 degrees about 176.8 by 176.8.
                        rotatedGeometry.Transform = new RotateTransform(RotateAngle);
                        Rect bounds = rotatedGeometry.Bounds;

                        Width = bounds.Width;
                        Height = bounds.Height;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// OriginalMaxWidthを更新する。
        /// </summary>
        private void updateOriginalMaxWidth()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // Only while editing, the width cap is lowered back to the page limit when the
                // maximum has grown past the limit but the width now fits within it. With a limit
                // of 500, a maximum of 700 and a width of 450, the maximum returns to 500; with a
                // width of 600 it stays at 700. A NaN width skips the check.
                if (IsEditing)
                {
                    if (this.AnnotationType.Equals(PDFModelCommon.AnnotationTypes.Text) && !Double.IsNaN(OriginalWidth))
                    {
                        if (m_editTextExpandableMaxWidthWithinPage < OriginalMaxWidth && OriginalWidth < m_editTextExpandableMaxWidthWithinPage)
                        {
                            OriginalMaxWidth = m_editTextExpandableMaxWidthWithinPage;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// OriginalMaxHeightを更新する。
        /// </summary>
        private void updateOriginalMaxHeight()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                // Same rule against the area height limit. While that limit is still 0 because no
                // area has been set, the first comparison passes but the second fails for any
                // non-negative height, so nothing changes.
                if (IsEditing)
                {
                    if (this.AnnotationType.Equals(PDFModelCommon.AnnotationTypes.Text) && !Double.IsNaN(OriginalHeight))
                    {
                        if (m_editTextExpandableMaxHeightWithinPage < OriginalMaxHeight && OriginalHeight < m_editTextExpandableMaxHeightWithinPage)
                        {
                            OriginalMaxHeight = m_editTextExpandableMaxHeightWithinPage;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #endregion
    }

}
