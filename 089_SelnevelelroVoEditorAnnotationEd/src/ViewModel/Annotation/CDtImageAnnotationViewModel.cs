/*
 * Presents an image annotation or image stamp to the view, holding its drawing info both in the
 * base field and in a typed field. The image is loaded once from the info's source path in the
 * constructor, and that cached source is used for drawing, the rotated size and GetImageSource.
 * Annotation settings are produced only for the Image and ImageStamp types, with stamp-only
 * preview size, stamp ID and placement fields. Resizing keeps the aspect ratio on corner handles
 * unless Shift is held on an annotation whose angle is a multiple of 90. Rendering always draws a
 * stamp, but draws a plain image only while it is an editing preview.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// 画像アノテーション用のViewModel
    /// </summary>
    internal sealed class CDtImageAnnotationViewModel : CDtAbstractAnnotationViewModel
    {
        #region Fields

        /// <summary>
        /// 情報
        /// </summary>
        private CDtImageAnnotationDrawingInfo m_imageDrawingInfo;

        /// <summary>
        /// 画像のソース
        /// </summary>
        private ImageSource m_imageSource;
        #endregion Fields

        #region Properties
        /// <summary>
        /// 画像編集中のプレビュー画像かどうか
        /// </summary>
        public bool IsImageStampEditingPreview
        {
            get
            {
                // Reads through the base m_drawingInfo with an `as` cast. This depends on it
                // holding an image drawing info, which the internal constructor sets.
                return (m_drawingInfo as CDtImageAnnotationDrawingInfo).IsImageStampEditingPreview;
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtImageAnnotationViewModel()
        {
            try
            {
                // Only logs. Both drawing info fields and the image source stay null.
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_information">Viewに表示するための情報</param>
        internal CDtImageAnnotationViewModel(CDtImageAnnotationDrawingInfo i_information)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_information);

                // The same info object is kept twice: the base field serves base-class logic, and
                // the typed field gives access to image members without casts.
                m_drawingInfo = i_information;
                m_imageDrawingInfo = i_information;
                // The image is loaded only here. Later changes to ImageSourcePath do not reach
                // m_imageSource, though GetSourcePath and GetAnnotationSettings read the path
                // again.
                m_imageSource = CDtImageDataUtility.GetImageSource(i_information.ImageSourcePath);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructors

        #region Methods

        #region Public

        /// <summary>
        /// 文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Adds nothing beyond the base class text.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }

        /// <summary>
        /// 画像情報を取得する
        /// </summary>
        /// <returns>画像情報</returns>
        public ImageSource GetImageSource()
        {
            // Returns the source cached by the constructor, not one reloaded from the current
            // path.
            return m_imageSource;
        }

        /// <summary>
        /// Pdfに埋め込む画像パスを取得する
        /// </summary>
        /// <returns>画像パス</returns>
        public string GetSourcePath()
        {
            // Stays empty when the drawing info is not an image drawing info.
            string result = string.Empty;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                CDtImageAnnotationDrawingInfo info = m_drawingInfo as CDtImageAnnotationDrawingInfo;
                if (info != null)
                {
                    result = info.ImageSourcePath;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 回転後のサイズ（上下左右の幅を含む）を取得する
        /// </summary>
        /// <returns>回転後のサイズ（上下左右の幅を含む）</returns>
        public Size GetRotatedSize()
        {
            Size result = Size.Empty;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The result is reset from Size.Empty to a 0×0 size before the computation. If the
                // call below throws, the finally block logs that value.
                result = new Size();
                CDtImageAnnotationDrawingInfo info = m_drawingInfo as CDtImageAnnotationDrawingInfo;
                // Passes the loaded image's own width and height along with the annotation's
                // current Width, Height and rotation angle to the base overload.
                result = GetRotatedSize(m_imageSource.Width, m_imageSource.Height, Width, Height, info.RotateAngle);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーションの設定情報を取得する
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">
        /// 無効プロパティを調整するかどうか
        /// </param>
        /// <returns>アノテーションの設定情報</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            CDtAbstractAnnotationSettings result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}",
                    i_isAdjustInvalidProperty);

                // Only the two image types build settings. Any other type returns null.
                switch (AnnotationType)
                {
                    case AnnotationTypes.ImageStamp:
                    // Both image types share the author, image data, opacity and popup text
                    // settings below. Only the stamp block adds more.
                    case AnnotationTypes.Image:
                        {
                            CDtImageAnnotationSettings annotationSettings = new CDtImageAnnotationSettings();
                            // アノテーションのタイプを設定
                            annotationSettings.AnnotationType = this.AnnotationType;

                            // 作成者を設定
                            annotationSettings.Author = this.Author;

                            // 画像データを反映する
                            CDtImageDataUtility.ReflectImageData(m_imageDrawingInfo.ImageSourcePath, annotationSettings);

                            // 画像の不透明度を設定
                            annotationSettings.ColorOpacity = m_imageDrawingInfo.Opacity;

                            // ポップアップアノテーションの設定情報
                            if (m_drawingInfo.PopupInfo != null)
                            {
                                // Popup text settings are filled only when a popup exists, with
                                // the flag passed through to decide whether invalid properties are
                                // adjusted. Otherwise those fields keep their defaults.
                                CDtRichTextPropertySettings popupTextProperty = GetPopupRichTextPropertySettings(i_isAdjustInvalidProperty);
                                annotationSettings.PopupTextProperty = popupTextProperty.TextFontPropertySettings;
                                annotationSettings.PopupTextAlignment = popupTextProperty.TextAlignment;
                                annotationSettings.PopupTextLineHeight = popupTextProperty.LineHeight;
                            }

                            // A stamp preview uses the annotation size, swapped when the rotation
                            // converted to an integer is not a multiple of 180. For example,
                            // 100×40 at 90 gives a preview of 40×100, while at 180 it stays
                            // 100×40.
                            if (AnnotationType == AnnotationTypes.ImageStamp)
                            {
                                // スタンププレビューのサイズを設定
                                annotationSettings.PreviewSize = new Size(this.Width, this.Height);

                                // プレビュー画像は回転後のイメージを表示するので、90or270の場合、サイズを変更する
                                if (Convert.ToInt32(this.RotateRatio) % 180 != 0)
                                {
                                    annotationSettings.PreviewSize = new Size(this.Height, this.Width);
                                }

                                annotationSettings.StampID = m_imageDrawingInfo.StampID;

                                // Only stamps are marked for placement.
                                annotationSettings.IsPlacement = true;
                            }

                            result = annotationSettings;
                        }

                        break;

                    default:
                        // 処理なし
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// サイズを変更する
        /// </summary>
        /// <param name="i_horizontalChange">X方向の変位</param>
        /// <param name="i_verticalChange">Y方向の変位</param>
        /// <param name="i_resizingHandle">さわっているハンドルタイプ</param>
        /// <param name="i_isShiftKeyDown">
        /// Shiftキーが押されているかどうか
        /// </param>
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, bool i_isShiftKeyDown)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);

                // Nothing happens unless the base class reports the annotation as resizable.
                if (IsResizable)
                {
                    if (!IsResizing)
                    {
                        // The allowed area is computed once, on the first call of a drag while
                        // IsResizing is still false. Later calls reuse it.
                        m_resizableArea = GetResizableArea(m_resizableArea, GetMovingViewRect(), i_resizingHandle, m_drawingInfo.MinimumAnnotationSize);
                    }

                    // Setting the flag before resizing makes the next call skip the area
                    // computation. It also freezes the cursor through the base class's handling of
                    // IsResizing.
                    IsResizing = true;
                    switch (i_resizingHandle)
                    {
                        // The four corner handles share the aspect-ratio logic. Edge handles fall
                        // to the default case.
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.RightBottom:
                            {
                                // 回転されてない場合、Shiftキーが押されていれば比率を固定せず、それ以外は比率を固定しつつ大きさ変更する
                                if ((int)Math.Floor(m_drawingInfo.RotateAngle) % 90 == 0)
                                {
                                    // The angle is floored and cast before the multiple-of-90
                                    // test. 90.5 becomes 90, so Shift frees the ratio, while 45
                                    // always keeps the ratio.
                                    if (i_isShiftKeyDown)
                                    {
                                        Resize(
                                        i_horizontalChange,
                                        i_verticalChange,
                                        i_resizingHandle,
                                        m_resizableArea);
                                    }
                                    else
                                    {
                                        ResizeFixingAspectRatio(
                                        i_horizontalChange,
                                        i_verticalChange,
                                        i_resizingHandle,
                                        m_resizableArea);
                                    }
                                }
                                else
                                {
                                    ResizeFixingAspectRatio(
                                        i_horizontalChange,
                                        i_verticalChange,
                                        i_resizingHandle,
                                        m_resizableArea);
                                }
                            }

                            break;

                        // Edge handles resize freely, whatever the Shift state or the angle.
                        default:
                            {
                                // 四角の頂点以外のマウスの動きに応じて形を変更する
                                Resize(
                                    i_horizontalChange,
                                    i_verticalChange,
                                    i_resizingHandle,
                                    m_resizableArea);
                            } 

                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Public

        #region Protected

        /// <summary>
        /// 描画情報を更新する
        /// </summary>
        /// <param name="i_renderMode">描画モード</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_renderMode);

                // A None mode is replaced with the current mode. If that is also None, nothing is
                // drawn and the drawing is cleared.
                DtRenderMode renderMode = i_renderMode;

                // 描画モードが指定されてない場合、現在のモードにする
                if (DtRenderMode.None.Equals(renderMode))
                {
                    renderMode = GetCurrentRenderMode();
                }

                Drawing drawing = null;

                if (!DtRenderMode.None.Equals(renderMode))
                {
                    switch (AnnotationType)
                    {
                        // A stamp is always drawn: the image, rotated by the annotation angle,
                        // becomes a VisualBrush filling a Width×Height rectangle at the origin.
                        case AnnotationTypes.ImageStamp:
                            {
                                // スタンプ画像の場合、画像を表示する
                                Visual image = CDtAnnotationDrawer.GetImageAnnotationVisual(m_imageSource, m_drawingInfo.RotateAngle);
                                DrawingGroup drawGroup = new DrawingGroup();
                                using (DrawingContext ctx = drawGroup.Open())
                                {
                                    // A VisualBrush stretches to fill by default, so the rotated
                                    // image is scaled to the annotation's current size.
                                    ctx.DrawRectangle(new VisualBrush(image), null, new Rect(0.0, 0.0, Width, Height));
                                }

                                drawing = drawGroup;
                            }

                            break;

                        // A plain image is drawn only while it is an image stamp editing preview.
                        // Otherwise the drawing stays null.
                        case AnnotationTypes.Image:
                            {
                                // 編集中のプレビューの場合、画像を表示する
                                if (m_imageDrawingInfo.IsImageStampEditingPreview)
                                {
                                    Visual image = CDtAnnotationDrawer.GetImageAnnotationVisual(m_imageSource, m_drawingInfo.RotateAngle);
                                    DrawingGroup drawGroup = new DrawingGroup();
                                    using (DrawingContext ctx = drawGroup.Open())
                                    {
                                        ctx.DrawRectangle(new VisualBrush(image), null, new Rect(0.0, 0.0, Width, Height));
                                    }

                                    drawing = drawGroup;
                                }

                                break;
                            }

                        default:
                            // 処理なし
                            break;
                    }
                }

                // Assigned even when null, so a type or mode that draws nothing clears any earlier
                // drawing.
                RenderDrawing = drawing;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Protected

        #endregion Methods
    }
}
