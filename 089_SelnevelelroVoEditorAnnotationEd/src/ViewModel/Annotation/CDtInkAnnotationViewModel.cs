/*
 * Provides the view model for freehand ink annotations. It turns the ink strokes in the drawing
 * info into a Drawing for move and resize previews, and keeps the strokes' aspect ratio while the
 * user resizes. On the first resize call of a drag, ResizeAnnotation measures the stroke bounds
 * once and derives the aspect ratio, the margins around the strokes and a minimum size. Each call
 * then resizes the frame, recomputes the stroke size in resizeDrawingRect and asks
 * UpdateRenderData for a new preview. createInkRenderData and GetResizePosition read the state
 * those steps leave behind, and the stroke point list is built once and cached for the instance.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// Ink型アノテーション ViewModel クラスです。
    /// </summary>
    internal sealed class CDtInkAnnotationViewModel : CDtAbstractAnnotationViewModel
    {
        /// <summary>
        /// 横幅方向の余白領域の大きさを保存します。
        /// </summary>
        private double m_marginWidth;

        /// <summary>
        /// 高さ方向の余白領域の大きさを保存します。
        /// </summary>
        private double m_marginHeight;

        /// <summary>
        /// 描画データの縦横比を保存します。
        /// </summary>
        private double m_drawingAspectValue;

        /// <summary>
        /// 描画データの現在の横幅を保存します。
        /// </summary>
        private double m_drawingWidth;

        /// <summary>
        /// 描画データの現在の高さを保存します。
        /// </summary>
        private double m_drawingHeight;

        /// <summary>
        /// Strokeリストを保存します。
        /// </summary>
        private IList<PointCollection> m_strokeList;
        /// <summary>
        /// Bounds of the stroke geometry measured on the first resize; it stays Rect.Empty until
        /// then. Being private and assigned only while still empty, it is measured once per
        /// instance and reused by every later drag, scaling step and handle calculation.
        /// </summary>
        private Rect m_beforeDrawingRect = Rect.Empty;

        /// <summary>
        /// InkStrokeを取得します。
        /// </summary>
        internal IList<CDtInkStroke> InkStrokes
        {
            get
            {
                // Uses an "as" cast, so it relies on the drawing info given to the constructor
                // being ink drawing info.
                return (m_drawingInfo as CDtInkAnnotationDrawingInfo).InkStrokes;
            }
        }

        private CDtInkAnnotationViewModel()
        {
        }

        /// <summary>
        /// CDtInkAnnotationViewModel クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="i_information">アノテーション描画情報</param>
        internal CDtInkAnnotationViewModel(CDtInkAnnotationDrawingInfo i_information)
        {
            // The finally block logs the end of construction even if logging the start or storing
            // the argument throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", i_information);

                // Later members read the strokes, shape settings, position and size from this
                // drawing info.
                m_drawingInfo = i_information;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// オブジェクトの値を文字列に変換します。
        /// </summary>
        /// <returns>オブジェクトの値</returns>
        public override string ToString()
        {
            // Formatting an already built string with the current culture leaves it unchanged, so
            // the result is the base text prefixed with "Base:".
            return $"Base:{base.ToString()}".ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// アノテーション設定情報を取得する
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">アノテーションの無効なプロパティを補正するかどうか</param>
        /// <returns>アノテーション設定情報</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            CDtAbstractAnnotationSettings annotationSettings = null;
            
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "."+ MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_isAdjustInvalidProperty);

                // Only the ink type produces settings; for any other type the method returns null.
                switch (AnnotationType)
                {
                    case AnnotationTypes.Ink:
                        {
                            CDtShapeAnnotationSettings shapeSettings = new CDtShapeAnnotationSettings();
                            shapeSettings.Author = Author;
                            shapeSettings.ColorOpacity = m_drawingInfo.Opacity;
                            // Opacity from the drawing info becomes the color opacity, and the
                            // shape settings are passed through Clone.
                            shapeSettings.ShapeSettings = m_drawingInfo.ShapeSettings.Clone();
                            shapeSettings.AnnotationType = AnnotationType;

                            // Popup text properties are filled only when the annotation has popup
                            // info; otherwise they keep whatever a new settings object starts
                            // with.
                            if (m_drawingInfo.PopupInfo != null)
                            {
                                CDtRichTextPropertySettings richTextSettings = GetPopupRichTextPropertySettings(i_isAdjustInvalidProperty);

                                shapeSettings.PopupTextProperty = richTextSettings.TextFontPropertySettings;
                                shapeSettings.PopupTextAlignment = richTextSettings.TextAlignment;
                                shapeSettings.PopupTextLineHeight = richTextSettings.LineHeight;
                            }
                            annotationSettings = shapeSettings;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", annotationSettings);
            }

            return annotationSettings;
        }

        /// <summary>
        /// ドキュメント内のアノテーションを回転角度からサイズ変更を行います。
        /// </summary>
        /// <param name="i_horizontalChange">サイズ変更による水平方向の移動距離</param>
        /// <param name="i_verticalChange">サイズ変更による垂直方向の移動距離</param>
        /// <param name="i_resizingHandle">サイズ変更ハンドルの位置</param>
        /// <param name="i_isShiftKeyDown">シフトキーの押下有無（true:押下中、false:非押下）</param>
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange,
                                                    DtResizeHandleType i_resizingHandle, bool i_isShiftKeyDown)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);

                // A non-resizable annotation ignores the call, leaving IsResizing and the preview
                // unchanged.
                if (IsResizable == false)
                {
                    return;
                }

                // 初回のみ最大、最小サイズ決定
                if (IsResizing == false)
                {
                    // 変形前の線の頂点取得
                    if (m_beforeDrawingRect.Equals(Rect.Empty))
                    {
                        IList<PointCollection> pointCollectionList = getStrokeList();
                        bool isBezierStrokes = this.isBezierStrokes();

                        // Measures the strokes with a zero-width pen so the bounds follow the
                        // point geometry rather than the line thickness; Bezier strokes are passed
                        // as such so curves are measured the way they are drawn.
                        Drawing drawing = CDtAnnotationDrawer.GetInkAnnotationDrawing(new Pen(Brushes.Black, 0), pointCollectionList, isBezierStrokes, null, null);
                        m_beforeDrawingRect = drawing.Bounds;

                        // Empty bounds, for example with no strokes, are replaced by a zero
                        // rectangle at the origin, which the checks below then widen to 1 by 1.
                        if (drawing.Bounds.Equals(Rect.Empty))
                        {
                            // 描画領域が存在しない場合は、フィールドに面積、高さがゼロの矩形を再代入する。
                            m_beforeDrawingRect = new Rect();
                        }
                        // A zero height or width, as with a straight horizontal or vertical
                        // stroke, is forced to 1 so the aspect ratio here and the scale factors in
                        // createInkRenderData never divide by zero.
                        if (m_beforeDrawingRect.Height == 0)
                        {
                            m_beforeDrawingRect.Height = 1;
                        }
                        if (m_beforeDrawingRect.Width == 0)
                        {
                            m_beforeDrawingRect.Width = 1;
                        }
                        // Example: bounds 40 wide and 80 high give an aspect value of 0.5; with a
                        // frame of 50 by 90 before the drag, both margins become 10.
                        m_drawingAspectValue = m_beforeDrawingRect.Width / m_beforeDrawingRect.Height;

                        // 余白領域の取得
                        m_marginWidth = m_beforeWidth - m_beforeDrawingRect.Width;
                        m_marginHeight = m_beforeHeight - m_beforeDrawingRect.Height;

                        // 最小サイズ取得
                        double inkMinimumWidth = m_marginWidth;
                        double inkMinimumHeight = m_marginHeight;
                        // The minimum size keeps the margin of the longer side and scales the
                        // shorter side's margin by the aspect ratio, then adds 2 to each.
                        // Continuing the example, width 40 is below height 80, so the minimum
                        // width is 10 × 0.5 = 5 and the minimum height stays 10, giving a minimum
                        // size of 7 by 12.
                        if (m_beforeDrawingRect.Width < m_beforeDrawingRect.Height)
                        {
                            inkMinimumWidth *= m_drawingAspectValue;
                        }
                        else
                        {
                            inkMinimumHeight /= m_drawingAspectValue;
                        }
                        (m_drawingInfo as CDtInkAnnotationDrawingInfo).SetMinimumSize(new Size(inkMinimumWidth + 2, inkMinimumHeight + 2));
                    }

                    // The resizable area is recomputed at the start of every drag, even when an
                    // earlier drag measured the bounds. It uses the current view rectangle, the
                    // dragged handle and the minimum size.
                    m_resizableArea = GetResizableArea(m_resizableArea, GetMovingViewRect(), i_resizingHandle, m_drawingInfo.MinimumAnnotationSize);
                }

                // Set after the first-call block so later calls of the same drag skip the
                // measuring and the area calculation.
                IsResizing = true;

                // Frame size before this step, compared afterward to decide whether the preview
                // must be rebuilt.
                double beforeWidth = Width;
                double beforeHeight = Height;

                // The frame is resized first and the stroke size is then derived from the new
                // frame size, so resizeDrawingRect has to run after ResizeFixingAspectRatio.
                ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                resizeDrawingRect();

                // The preview is rebuilt only when the frame width or height actually changed in
                // this call.
                bool reRenderAnnotation = false;
                if (beforeWidth != Width)
                {
                    reRenderAnnotation = true;
                }

                if (beforeHeight != Height)
                {
                    reRenderAnnotation = true;
                }

                if (reRenderAnnotation == true)
                {
                    UpdateRenderData(DtRenderMode.ResizeMode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したリサイズハンドル位置の移動後の位置を返す
        /// </summary>
        /// <param name="i_resizeHandleType">取得するリサイズハンドル位置</param>
        /// <returns>指定したリサイズハンドル位置の移動後の位置</returns>
        internal override Point GetResizePosition(DtResizeHandleType i_resizeHandleType)
        {
            // Starts at (0, 0), which is what handle types not listed below return.
            Point retPoint = new Point();
            
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_resizeHandleType);

                // Handle positions come from the origin of the measured bounds, the current stroke
                // size and half of each margin. Left and top handles move outward by the growth of
                // the strokes, while right and bottom handles sit at the origin plus the new
                // stroke size. Example: bounds X 10 and width 40, stroke width now 60, margin
                // width 10: the left handles get X 10 − 20 − 5 = −15 and the right handles 10 + 60
                // + 5 = 75.
                double drawingHeightDifferences = m_drawingHeight - m_beforeDrawingRect.Height;
                double drawingWidthDifferences = m_drawingWidth - m_beforeDrawingRect.Width;

                switch (i_resizeHandleType)
                {
                    case DtResizeHandleType.LeftTop:
                        retPoint.X = m_beforeDrawingRect.X - drawingWidthDifferences - (m_marginWidth / 2);
                        retPoint.Y = m_beforeDrawingRect.Y - drawingHeightDifferences - (m_marginHeight / 2);
                        break;
                    case DtResizeHandleType.RightTop:
                        retPoint.X = m_beforeDrawingRect.X + m_drawingWidth + (m_marginWidth / 2);
                        retPoint.Y = m_beforeDrawingRect.Y - drawingHeightDifferences - (m_marginHeight / 2);
                        break;
                    case DtResizeHandleType.LeftBottom:
                        retPoint.X = m_beforeDrawingRect.X - drawingWidthDifferences - (m_marginWidth / 2);
                        retPoint.Y = m_beforeDrawingRect.Y + m_drawingHeight + (m_marginHeight / 2);
                        break;
                    case DtResizeHandleType.RightBottom:
                        retPoint.X = m_beforeDrawingRect.X + m_drawingWidth + (m_marginWidth / 2);
                        retPoint.Y = m_beforeDrawingRect.Y + m_drawingHeight + (m_marginHeight / 2);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", retPoint);
            }

            return retPoint;
        }

        /// <summary>
        /// ビューモデル内の描画データを更新します。
        /// </summary>
        /// <param name="i_renderMode">描画モード</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_renderMode);

                DtRenderMode renderMode = i_renderMode;
                // None means the caller chose no mode, so the mode currently in effect is used; if
                // that is also None, RenderDrawing is cleared to null.
                if (DtRenderMode.None.Equals(renderMode) == true)
                {
                    renderMode = GetCurrentRenderMode();
                }

                Drawing renderData = null;
                if (DtRenderMode.None.Equals(renderMode) == false)
                {
                    AnnotationTypes annotationTypes = AnnotationType;
                    switch (annotationTypes)
                    {
                        case AnnotationTypes.Ink:
                            {
                                // Render data is built only for the ink type with ink drawing
                                // info; in every other case RenderDrawing becomes null.
                                if (m_drawingInfo is CDtInkAnnotationDrawingInfo == true)
                                {
                                    renderData = createInkRenderData(renderMode, (m_drawingInfo as CDtInkAnnotationDrawingInfo));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                RenderDrawing = renderData;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// InkAnnotationの描画データを作成します
        /// </summary>
        /// <param name="i_renderMode">描画モード</param>
        /// <param name="i_drawingInfo">Ink型アノテーション描画情報</param>
        /// <returns>InkAnnotationの描画データ</returns>
        private Drawing createInkRenderData(DtRenderMode i_renderMode, CDtInkAnnotationDrawingInfo i_drawingInfo)
        {
            // The pen follows the line color, thickness and pattern of the shape settings, unlike
            // the zero-width pen used for measuring.
            Pen pen = CDtAnnotationDrawer.GetLinePen(i_drawingInfo.ShapeSettings.LineColor, i_drawingInfo.ShapeSettings.LineThickness, i_drawingInfo.ShapeSettings.LinePattern);

            IList<PointCollection> pointCollectionList = null;
            TransformGroup transform = null;
            
            bool isBezierStrokes = this.isBezierStrokes();
            bool isCreateDrawing = false;
            // Move mode only shifts the points by the negative annotation position, with no
            // scaling.
            if (i_renderMode == DtRenderMode.MoveMode)
            {
                pointCollectionList = getStrokeList();

                transform = new TransformGroup();

                transform.Children.Add(new TranslateTransform(-i_drawingInfo.X, -i_drawingInfo.Y));

                isCreateDrawing = true;
            }
            else if (i_renderMode == DtRenderMode.ResizeMode)
            {
                // Resize mode scales the strokes by the ratio of the current stroke size to the
                // measured bounds, around a corner of the bounds chosen by which edges moved.
                pointCollectionList = getStrokeList();

                transform = new TransformGroup();

                // 位置補正
                double resizeFixationX = m_beforeDrawingRect.X;
                // Unchanged X and Y mean the right or bottom edge was dragged, so the top-left of
                // the bounds stays fixed. A changed Y alone fixes the bottom edge, a changed X
                // alone fixes the right edge, and when both change the bottom-right corner is
                // fixed.
                double resizeFixationY = m_beforeDrawingRect.Y;
                double translateX = -m_beforeX;
                double translateY = -m_beforeY;
                if(m_beforeX == X)
                {
                    if (m_beforeY != Y)
                    {
                        resizeFixationY = m_beforeDrawingRect.Bottom;
                        // In every branch the translation ends up as the negative current
                        // position; for example, X moving from 100 to 80 gives −100 + (100 − 80) =
                        // −80.
                        translateY += m_beforeY - Y;
                    }
                }
                else if (m_beforeY == Y)
                {
                    resizeFixationX = m_beforeDrawingRect.Right;
                    translateX += m_beforeX - X;
                }
                else
                {
                    resizeFixationX = m_beforeDrawingRect.Right;
                    resizeFixationY = m_beforeDrawingRect.Bottom;
                    translateX += m_beforeX - X;
                    translateY += m_beforeY - Y;
                }

                // Example: a measured width of 40 and a stroke width of 60 give scaleX 1.5,
                // applied around the fixed point so that point stays where it was.
                double scaleX = m_drawingWidth / m_beforeDrawingRect.Width;
                double scaleY = m_drawingHeight / m_beforeDrawingRect.Height;
                transform.Children.Add(new ScaleTransform(scaleX, scaleY, resizeFixationX, resizeFixationY));
                // A TransformGroup applies its children in order, so the strokes are scaled in
                // their own coordinates before being shifted by the annotation position.
                transform.Children.Add(new TranslateTransform(translateX, translateY));

                isCreateDrawing = true;
            }

            // Render modes other than move and resize produce no drawing, so RenderDrawing is set
            // to null.
            Drawing inkRenderData = null;
            if (isCreateDrawing == true)
            {
                inkRenderData = CDtAnnotationDrawer.GetInkAnnotationDrawing(pen, pointCollectionList, isBezierStrokes, null, transform);
            }

            return inkRenderData;
        }

        /// <summary>
        /// Strokeリストを取得します
        /// </summary>
        /// <returns>Strokeリスト</returns>
        private IList<PointCollection> getStrokeList()
        {
            // The conversion runs only on the first call; later calls return the same list.
            if (m_strokeList == null)
            {
                m_strokeList = new List<PointCollection>();
                foreach (CDtInkStroke inkStroke in (m_drawingInfo as CDtInkAnnotationDrawingInfo).InkStrokes)
                {
                    // One PointCollection per stroke, in stroke order, made from that stroke's
                    // points.
                    PointCollection pointCollection = new PointCollection(inkStroke.InkPoints);
                    m_strokeList.Add(pointCollection);
                }
            }
            return m_strokeList;
        }

        /// <summary>
        /// Bezier型Inkストロークかどうか判定します
        /// </summary>
        /// <returns>Bezier型Inkストローク判定結果</returns>
        private bool isBezierStrokes()
        {
            bool isBezierStrokes = false;

            CDtInkAnnotationDrawingInfo inkInformation = m_drawingInfo as CDtInkAnnotationDrawingInfo;
            // The first stroke's type decides for all strokes; an empty stroke list gives false.
            if (inkInformation.InkStrokes.Count > 0 && inkInformation.InkStrokes[0].InkType == InkTypes.Bezier)
            {
                isBezierStrokes = true;
            }

            return isBezierStrokes;
        }

        /// <summary>
        /// リサイズ時におけるDrawing矩形を計算します
        /// </summary>
        private void resizeDrawingRect()
        {
            // The frame size change since the drag started decides which axis drives the stroke
            // size.
            double widthDiff = m_drawingInfo.Width - m_beforeWidth;
            double heightDiff = m_drawingInfo.Height - m_beforeHeight;

            double widthAbsoluteValue = Math.Abs(widthDiff);
            double heightAbsoluteValue = Math.Abs(heightDiff);
            // Whichever axis changed more in absolute terms sets the stroke size, and the other
            // axis follows from the aspect ratio; a tie goes to height. Example: with aspect 0.5
            // from bounds of 40 by 80, a width change of +10 against a height change of +4 gives
            // width 50 and height 100.
            if (widthAbsoluteValue > heightAbsoluteValue)
            {
                // 動かしたサイズが広い方に合わせる
                m_drawingWidth = m_beforeDrawingRect.Width + widthDiff;
                m_drawingHeight = m_drawingWidth / m_drawingAspectValue;
            }
            else
            {
                m_drawingHeight = m_beforeDrawingRect.Height + heightDiff;
                m_drawingWidth = m_drawingHeight * m_drawingAspectValue;
            }
        }
    }
}
