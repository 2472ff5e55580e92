/*
 * Wraps a text stamp annotation's drawing info and turns it into three things: a settings object
 * built by GetAnnotationSettings, live resizing through ResizeAnnotation followed by
 * CompleteResize, and the RenderDrawing produced by UpdateRenderData. The public constructor
 * stores one drawing-info object in two fields: the base class's m_drawingInfo and the typed
 * m_textStampDrawingInfo. Reads and writes through either field therefore see the same state.
 * During a drag, ResizeAnnotation computes the resizable area once, adjusts the size and
 * re-renders. CompleteResize then writes the box size back from how far Width and Height moved
 * from m_beforeWidth and m_beforeHeight.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// テキストスタンプ注釈のViewModelクラスです。
    /// </summary>
    internal sealed class CDtTextStampAnnotationViewModel : CDtStampAnnotationViewModel
    {
        /// <summary>
        /// <see cref="p:m_drawingInfo"/> のキャスト用変数です。
        /// </summary>
        private DataConvert.CDtTextStampAnnotationDrawingInfo m_textStampDrawingInfo;

        /// <summary>
        /// スタンプの種類を取得します。
        /// </summary>
        internal DtStampStyles StampType { get { return ((DataConvert.CDtTextStampAnnotationDrawingInfo)m_drawingInfo).StampType; } }

        /// <summary>
        /// 縦横比を固定したサイズ変更のみ可能か否かを取得します。
        /// </summary>
        internal bool IsResizeFixingAspectRatioOnly { get { return m_textStampDrawingInfo.StampBoxType == StampBoxTypes.Round; } }

        /// <summary>
        /// スタンプボックスの幅（描画単位）を取得します。
        /// </summary>
        internal double DrawingBoxWidth { get { return CDtDataConvertCommon.ConvertPointToDevPixel(m_textStampDrawingInfo.BoxWidth); } }

        /// <summary>
        /// スタンプボックスの高さ（描画単位）を取得します。
        /// </summary>
        internal double DrawingBoxHeight { get { return CDtDataConvertCommon.ConvertPointToDevPixel(m_textStampDrawingInfo.BoxHeight); } }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        private CDtTextStampAnnotationViewModel()
        {
            // The parameterless constructor only logs. It assigns neither drawing-info field, so
            // members that read them have nothing to work with.
            s_logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_information">スタンプ注釈の情報。</param>
        internal CDtTextStampAnnotationViewModel(DataConvert.CDtTextStampAnnotationDrawingInfo i_information)
        {
            s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_information);

            // Both fields get the same instance. Base-class code reading m_drawingInfo and this
            // class's typed members then stay in step without any cast.
            m_drawingInfo = i_information;
            m_textStampDrawingInfo = i_information;

            s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現。</returns>
        public override string ToString()
        {
            // Adds nothing of its own and only labels the base class's string representation.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 各注釈設定情報を返します。
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">無効なプロパティを調整するか否か。</param>
        /// <returns>各注釈設定情報。</returns>
        internal override FileControl.AnnotationSettings.CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_isAdjustInvalidProperty);

            // Stays null until the last step of the try block. If any copy step throws, the
            // finally block logs a null return and the exception propagates to the caller.
            FileControl.AnnotationSettings.CDtTextStampAnnotationSettings annotationSettings = null;
            try
            {
                FileControl.AnnotationSettings.CDtTextStampAnnotationSettings setTextStampAnnotationSetting = new FileControl.AnnotationSettings.CDtTextStampAnnotationSettings(AnnotationType);

                setTextStampAnnotationSetting.Author = Author;
                // The settings describe an outline with a transparent fill, no line type and zero
                // thickness. Of the shape settings, only the line color is taken from the drawing
                // info.
                setTextStampAnnotationSetting.ShapeSettings.FillColor = Brushes.Transparent;
                setTextStampAnnotationSetting.ShapeSettings.LineType = LineTypes.None;
                setTextStampAnnotationSetting.ShapeSettings.LineThickness = 0.0;
                // CloneCurrentValue gives the settings their own copy of the brush's current
                // value, so later changes to one brush do not reach the other.
                setTextStampAnnotationSetting.ShapeSettings.LineColor = m_textStampDrawingInfo.ShapeSettings.LineColor.CloneCurrentValue();
                setTextStampAnnotationSetting.ColorOpacity = m_textStampDrawingInfo.Opacity;
                setTextStampAnnotationSetting.StampBoxType = m_textStampDrawingInfo.StampBoxType;
                setTextStampAnnotationSetting.IsPlacement = true;
                setTextStampAnnotationSetting.PaddingTopBottom = m_textStampDrawingInfo.PaddingTopBottom;
                setTextStampAnnotationSetting.PaddingLeftRight = m_textStampDrawingInfo.PaddingLeftRight;
                // At RotateRatio 0 or 180 the box size is copied as is. Any other value swaps
                // width and height. For example, a 100×40 box at 90 is stored as 40×100.
                if (this.RotateRatio == 0 ||  this.RotateRatio == 180)
                {
                    setTextStampAnnotationSetting.BoxSize = new Size(m_textStampDrawingInfo.BoxWidth, m_textStampDrawingInfo.BoxHeight);
                }
                else
                {
                    setTextStampAnnotationSetting.BoxSize = new Size(m_textStampDrawingInfo.BoxHeight, m_textStampDrawingInfo.BoxWidth);
                }
                setTextStampAnnotationSetting.RoundRatio = m_textStampDrawingInfo.RoundRatio;
                setTextStampAnnotationSetting.StampType = m_textStampDrawingInfo.StampType;
                setTextStampAnnotationSetting.StampID = m_textStampDrawingInfo.StampID;
                setTextStampAnnotationSetting.DateData.AMDesignator = m_textStampDrawingInfo.AMDesignator;
                setTextStampAnnotationSetting.DateData.PMDesignator = m_textStampDrawingInfo.PMDesignator;
                setTextStampAnnotationSetting.DateData.Culture = m_textStampDrawingInfo.DatePatternCulture;
                setTextStampAnnotationSetting.DateData.DateFormat = m_textStampDrawingInfo.DatePatternFormat;
                // The calendar is copied only when calendar info, calendar type and culture are
                // all non-null. Otherwise the calendar and its supported date range keep the
                // settings object's defaults.
                if ((m_textStampDrawingInfo.DatePatternCalendarInfo != null)
                 && (m_textStampDrawingInfo.DatePatternCalendarType != null)
                 && (m_textStampDrawingInfo.DatePatternCulture != null))
                {
                    setTextStampAnnotationSetting.DateData.SetCalender(m_textStampDrawingInfo.DatePatternCalendarInfo, m_textStampDrawingInfo.DatePatternCalendarType, m_textStampDrawingInfo.DatePatternCulture);
                    // Reads Calendar after SetCalender, so the supported minimum and maximum come
                    // from the calendar just set.
                    setTextStampAnnotationSetting.DateData.MaxCalendarSupportedDateTime = setTextStampAnnotationSetting.DateData.Calendar.MaxSupportedDateTime;
                    setTextStampAnnotationSetting.DateData.MinCalendarSupportedDateTime = setTextStampAnnotationSetting.DateData.Calendar.MinSupportedDateTime;
                }
                DateTime fixedDate;
                // FixedTime is parsed with the invariant culture. A null or unparsable string
                // leaves all four date fields untouched, while IsFixedTime below is still copied.
                // On success, Date, Time, MaxDateTime and MinDateTime all hold the same instant,
                // which collapses the allowed range to that single value.
                if ((m_textStampDrawingInfo.FixedTime != null) && DateTime.TryParse(m_textStampDrawingInfo.FixedTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out fixedDate))
                {
                    setTextStampAnnotationSetting.DateData.Date = fixedDate;
                    setTextStampAnnotationSetting.DateData.Time = fixedDate;
                    setTextStampAnnotationSetting.DateData.MaxDateTime = fixedDate;
                    setTextStampAnnotationSetting.DateData.MinDateTime = fixedDate;
                }
                setTextStampAnnotationSetting.DateData.IsFixedTime = m_textStampDrawingInfo.IsFixedTime;
                // Builds one block setting per block info, keeping list order. An empty list
                // yields an empty BlockSettingList. The text property is cloned, and the other
                // block fields are assigned directly.
                foreach (DataConvert.CDtStampBlockDrawingInfo setBlockInfo in m_textStampDrawingInfo.BlockInfoList)
                {
                    FileControl.AnnotationSettings.CDtStampBlockSetting annotationStampBlockSetting = new FileControl.AnnotationSettings.CDtStampBlockSetting();

                    annotationStampBlockSetting.TextProperty = setBlockInfo.TextProperty.Clone();
                    annotationStampBlockSetting.TextAlignment = setBlockInfo.TextAlignment;
                    annotationStampBlockSetting.IsUse = setBlockInfo.IsUse;
                    annotationStampBlockSetting.BlockType = setBlockInfo.BlockType;
                    annotationStampBlockSetting.Text = setBlockInfo.Text;
                    annotationStampBlockSetting.LineSpacing = setBlockInfo.LineSpacing;

                    setTextStampAnnotationSetting.BlockSettingList.Add(annotationStampBlockSetting);
                }

                setTextStampAnnotationSetting.AnnotationType = AnnotationType;

                // Popup text font, alignment and line height are copied only when popup info
                // exists. Without it these settings keep their defaults. The adjust flag passes
                // through to GetPopupRichTextPropertySettings.
                if (null != m_drawingInfo.PopupInfo)
                {
                    CDtAbstractAnnotationViewModel.CDtRichTextPropertySettings oPopupRichTextPropertySettings = this.GetPopupRichTextPropertySettings(i_isAdjustInvalidProperty);
                    setTextStampAnnotationSetting.PopupTextProperty = oPopupRichTextPropertySettings.TextFontPropertySettings;
                    setTextStampAnnotationSetting.PopupTextAlignment = oPopupRichTextPropertySettings.TextAlignment;
                    setTextStampAnnotationSetting.PopupTextLineHeight = oPopupRichTextPropertySettings.LineHeight;
                }

                annotationSettings = setTextStampAnnotationSetting;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", annotationSettings);
            }

            return annotationSettings;
        }

        /// <summary>
        /// 注釈をサイズ変更します。
        /// </summary>
        /// <param name="i_horizontalChange">水平変更量。</param>
        /// <param name="i_verticalChange">垂直変更量。</param>
        /// <param name="i_resizingHandle">サイズ変更に使用するハンドルの種類。</param>
        /// <param name="i_isShiftKeyDown">シフトキーが押下されているか否か。</param>
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DataConvert.DtResizeHandleType i_resizingHandle, bool i_isShiftKeyDown)
        {
            s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);

            // When the annotation is not resizable, the call only logs. No size changes and no
            // re-render happen.
            if (IsResizable)
            {
                // The resizable area is computed only on the first call of a drag, because
                // IsResizing is set right after. Later calls reuse the stored area for as long as
                // IsResizing stays true.
                if (!IsResizing)
                {
                    m_resizableArea = GetResizableArea(m_resizableArea, GetMovingViewRect(), i_resizingHandle, m_drawingInfo.MinimumAnnotationSize);
                }

                IsResizing = true;

                bool isResize = false;

                // The angle is floored, cast to int and tested modulo 90. For example, 90.4
                // becomes 90 and counts as axis-aligned, and -90 also gives remainder 0. An angle
                // of 45 does not. When axis-aligned, a Round box or a held Shift key locks the
                // aspect ratio; otherwise the resize is free.
                if ((int)Math.Floor(m_drawingInfo.RotateAngle) % 90 == 0)
                {
                    if (IsResizeFixingAspectRatioOnly || i_isShiftKeyDown)
                    {
                        ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                    }
                    else
                    {
                        Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                    }

                    isResize = true;
                }
                else
                {
                    // At angles that are not multiples of 90, only the four edge-centre handles
                    // resize, and always with a fixed aspect ratio. Corner handles leave isResize
                    // false, so nothing changes for them.
                    switch (i_resizingHandle)
                    {
                        case DataConvert.DtResizeHandleType.TopCenter:
                        case DataConvert.DtResizeHandleType.LeftCenter:
                        case DataConvert.DtResizeHandleType.RightCenter:
                        case DataConvert.DtResizeHandleType.BottomCenter:
                            ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            isResize = true;
                            break;
                    }
                }

                if (isResize)
                {
                    DataConvert.CDtTextStampAnnotationDrawingInfo drawingInfo = this.m_drawingInfo as DataConvert.CDtTextStampAnnotationDrawingInfo;

                    if (drawingInfo != null)
                    {
                        // After a resize, GetRotatedSize recomputes the unrotated size from the
                        // current Width, Height and rotation angle. A ResizeMode re-render happens
                        // only if that changes OriginalWidth or OriginalHeight.
                        Size rotatedSize = GetRotatedSize(drawingInfo.OriginalWidth, drawingInfo.OriginalHeight, this.Width, this.Height, drawingInfo.RotateAngle);
                        bool isUpdate = false;
                        if (drawingInfo.OriginalWidth != rotatedSize.Width)
                        {
                            drawingInfo.OriginalWidth = rotatedSize.Width;
                            isUpdate = true;
                        }
                        if (drawingInfo.OriginalHeight != rotatedSize.Height)
                        {
                            drawingInfo.OriginalHeight = rotatedSize.Height;
                            isUpdate = true;
                        }

                        if (isUpdate)
                        {
                            UpdateRenderData(DtRenderMode.ResizeMode);
                        }
                    }
                }
            }

            s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 注釈のサイズ変更を完了します。
        /// </summary>
        internal override void CompleteResize()
        {
            s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            DataConvert.CDtTextStampAnnotationDrawingInfo drawingInfo = this.m_drawingInfo as DataConvert.CDtTextStampAnnotationDrawingInfo;

            // The box grows or shrinks by the same amount the annotation did since m_beforeWidth
            // and m_beforeHeight. It is clamped to at least 1 device pixel and then converted back
            // to points. Example: DrawingBoxWidth 80, Width 120 and m_beforeWidth 100 give 100. If
            // Width had fallen by 90, 80 - 90 = -10 is clamped to 1.
            double drawingBoxWidth = Math.Max(1.0, this.DrawingBoxWidth + (m_textStampDrawingInfo.Width - m_beforeWidth));
            double drawingBoxHeight = Math.Max(1.0, this.DrawingBoxHeight + (m_textStampDrawingInfo.Height - m_beforeHeight));
            drawingInfo.BoxWidth = CDtDataConvertCommon.ConvertDevPixelToPoint(drawingBoxWidth);
            drawingInfo.BoxHeight = CDtDataConvertCommon.ConvertDevPixelToPoint(drawingBoxHeight);
            // Marks the stamp as having an explicitly specified outer size. UpdateRenderData's
            // V410 move path overwrites this field again.
            drawingInfo.StampSizings = DtTextStampSizings.SpecifiedOuterSize;

            // The base completion runs only after the box size has been written back, so it sees
            // the final box values.
            base.CompleteResize();

            s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 描画用情報を更新します。
        /// </summary>
        /// <param name="i_renderMode">描画モード。</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            s_logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_renderMode);

            DtRenderMode renderMode = i_renderMode;
            // None means the caller left the mode open. The current mode is then taken from
            // GetCurrentRenderMode.
            if (DtRenderMode.None.Equals(renderMode))
            {
                renderMode = this.GetCurrentRenderMode();
            }

            Drawing drawing = null; ;

            // Only in MoveMode, and only for the HorizontalTextStampV410 type, is the full stamp
            // visual rendered. Every other mode or type draws just an outline of the box.
            if ((DtRenderMode.MoveMode.Equals(renderMode)) && ((this.AnnotationType == AnnotationTypes.HorizontalTextStampV410)))
            {
                Visual renderVisual = null;

                DtTextStampSizings drawingType = DtTextStampSizings.SpecifiedFontSize;
                // If either box dimension is zero, sizing follows the font size. Only when both
                // are nonzero is a fixed size used. The value is written into the shared drawing
                // info before the visual is built from it.
                if (m_textStampDrawingInfo.BoxWidth != 0 && m_textStampDrawingInfo.BoxHeight != 0)
                {
                    drawingType = DtTextStampSizings.SpecifiedFixedSize;
                }
                m_textStampDrawingInfo.StampSizings = drawingType;
                renderVisual = Editor.View.Annotation.CDtAnnotationDrawer.GetTextStampAnnotationUIElement(m_textStampDrawingInfo);

                DrawingGroup drawingGroup = new DrawingGroup();
                using (DrawingContext drawingContext = drawingGroup.Open())
                {
                    // The visual is painted as a brush stretched over a rectangle from the origin
                    // to Width×Height, with no outline pen.
                    drawingContext.DrawRectangle(new VisualBrush(renderVisual), null, new Rect(0, 0, this.Width, this.Height));
                }

                drawing = drawingGroup;
            }
            else
            {
                double drawingBoxWidth = 0;
                double drawingBoxHeight = 0;
                // MoveMode draws the stored box size. Other modes apply the same growth formula
                // and 1-pixel clamp as CompleteResize, so the preview during a resize matches the
                // size that will be committed.
                if (DtRenderMode.MoveMode.Equals(renderMode))
                {
                    drawingBoxWidth = DrawingBoxWidth;
                    drawingBoxHeight = DrawingBoxHeight;
                }
                else
                {
                    drawingBoxWidth = Math.Max(1.0, this.DrawingBoxWidth + (m_textStampDrawingInfo.Width - m_beforeWidth));
                    drawingBoxHeight = Math.Max(1.0, this.DrawingBoxHeight + (m_textStampDrawingInfo.Height - m_beforeHeight));
                }

                // The preview outline is always 1.0 thick, whatever thickness the stamp's settings
                // hold.
                double lineThickness = 1.0;

                // Centres the box inside the annotation. For example, an annotation 120 wide with
                // a 100-wide box gives x = (120 - 100) / 2 = 10. A box larger than the annotation
                // gives a negative offset.
                Rect rect = new Rect((m_textStampDrawingInfo.Width - drawingBoxWidth) / 2, (m_textStampDrawingInfo.Height - drawingBoxHeight) / 2, drawingBoxWidth, drawingBoxHeight);

                // Box types other than these four leave drawing null, so RenderDrawing is cleared.
                switch (m_textStampDrawingInfo.StampBoxType)
                {
                    case StampBoxTypes.Round:
                    case StampBoxTypes.Oval:
                        drawing = createEllipseRenderDrawing(rect, lineThickness);
                        break;
                    case StampBoxTypes.Square:
                    case StampBoxTypes.RoundSquare:
                        drawing = createRectangleRenderDrawing(rect, lineThickness);
                        break;
                }
            }

            this.RenderDrawing = drawing;

            s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 楕円の描画用情報を生成します。
        /// </summary>
        /// <param name="i_rect">描画領域。</param>
        /// <param name="i_lineThickness">線の太さ。</param>
        /// <returns>描画用情報。</returns>
        private Drawing createEllipseRenderDrawing(Rect i_rect, double i_lineThickness)
        {
            // The pen uses the drawing info's line color and pattern with the supplied thickness.
            Pen pen = Editor.View.Annotation.CDtAnnotationDrawer.GetLinePen(m_drawingInfo.ShapeSettings.LineColor, i_lineThickness, m_drawingInfo.ShapeSettings.LinePattern);

            Rect ellipseRect = i_rect;
            DataConvert.CDtTextStampAnnotationDrawingInfo drawingInfo = this.m_drawingInfo as DataConvert.CDtTextStampAnnotationDrawingInfo;
            if (drawingInfo != null && drawingInfo.StampBoxType == StampBoxTypes.Round)
            {
                // A Round box draws a circle whose side is the shorter of the rectangle's sides.
                // It is anchored at the rectangle's top-left corner, not re-centred. For example,
                // a 100×60 rect yields a 60×60 square at the same X and Y.
                double boxsize = Math.Min(i_rect.Width, i_rect.Height);
                ellipseRect = new Rect(i_rect.X, i_rect.Y, boxsize, boxsize);
            }

            return Editor.View.Annotation.CDtAnnotationDrawer.GetEllipseAnnotationDrawing(pen, this.m_drawingInfo.ShapeSettings.CloudBezierPoints, this.m_drawingInfo.ShapeSettings.FillColor, ellipseRect, null);
        }

        /// <summary>
        /// 四角形の描画用情報を生成します。（角丸四角形の対応）
        /// </summary>
        /// <param name="i_rect">描画領域。</param>
        /// <param name="i_lineThickness">線の太さ。</param>
        /// <returns>描画用情報。</returns>
        private Drawing createRectangleRenderDrawing(Rect i_rect, double i_lineThickness)
        {
            System.Windows.Media.Drawing graphicsDrawing = null;

            // The pen is built the same way as for the ellipse, from the drawing info's line color
            // and pattern.
            Pen pen = Editor.View.Annotation.CDtAnnotationDrawer.GetLinePen(m_drawingInfo.ShapeSettings.LineColor, i_lineThickness, m_drawingInfo.ShapeSettings.LinePattern);

            if (m_textStampDrawingInfo.StampBoxType == StampBoxTypes.RoundSquare)
            {
                double cornerRadius = 0;
                // The corner radius is the shorter side times RoundRatio. For example, a 100×40
                // rect with ratio 0.25 gives a radius of 10. When the sides are equal, the height
                // is used, which gives the same value.
                if (i_rect.Width >= i_rect.Height)
                {
                    cornerRadius = i_rect.Height * m_textStampDrawingInfo.RoundRatio;
                }
                else
                {
                    cornerRadius = i_rect.Width * m_textStampDrawingInfo.RoundRatio;
                }

                graphicsDrawing = Editor.View.Annotation.CDtAnnotationDrawer.GetRoundedRectangleAnnotationDrawing(pen,
                    this.m_drawingInfo.ShapeSettings.CloudBezierPoints,
                    this.m_drawingInfo.ShapeSettings.FillColor,
                    i_rect,
                    null,
                    cornerRadius);
            }
            else
            {
                // Square and any other non-RoundSquare type that reaches here get a plain
                // rectangle with no rounding.
                graphicsDrawing = Editor.View.Annotation.CDtAnnotationDrawer.GetRectangleAnnotationDrawing(pen, this.m_drawingInfo.ShapeSettings.CloudBezierPoints, this.m_drawingInfo.ShapeSettings.FillColor, i_rect, null);
            }

            return graphicsDrawing;
        }
    }
}
