/*
 * Draggable handle for editing an annotation, tagged with a resize handle type and a numeric ID.
 * It scales its first visual child by ViewScale through CDtInverseConverter. It also widens its
 * hit area by drawing a transparent rectangle enlarged by DraggableMargin. Both dependency
 * properties are registered with AffectsRender, so changing either one runs OnRender again.
 * HandleType and HandleID are plain properties that callers read to tell the handles apart.
 */
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle
{
    /// <summary>
    /// アノテーションの編集用サムです。
    /// </summary>
    /// <remarks>
    /// 本クラスは、矢印アノテーションの編集をするサムです。
    /// </remarks>
    /// <threadsafety instance="false"/>
    internal class CDtHandleThumb : Thumb
    {
        #region DependencyProperties

        /// <summary>Draggableマージンの依存プロパティ</summary>
        internal static readonly DependencyProperty DraggableMarginProperty =
            DependencyProperty.Register("DraggableMargin", typeof(Double), typeof(CDtHandleThumb),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary> ビュースケールの依存プロパティ </summary>
        internal static readonly DependencyProperty ViewScaleProperty =
            DependencyProperty.Register("ViewScale", typeof(Double), typeof(CDtHandleThumb),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion DependencyProperties

        #region private members

        /// <summary> ビジュアル要素 </summary>
        protected UIElement m_visualChild = null;

        #endregion private members

        #region Constructor/Finalize

        /// <summary> デフォルトコンストラクタ </summary>
        /// <remarks>ダミーなので、使用しないでください。 </remarks>
        private CDtHandleThumb() : this(DtResizeHandleType.None, 0)
        {
        }

        /// <summary> 標準コンストラクタ </summary>
        /// <param name="i_handleType"> サムに関係付けられているリサイズポイント種別 </param>
        internal CDtHandleThumb(DtResizeHandleType i_handleType) : this(i_handleType, 0)
        {
        }

        /// <summary> 標準コンストラクタ </summary>
        /// <param name="i_handleType"> サムに関係付けられているリサイズポイント種別 </param>
        /// <param name="i_handleID"> サムに関係付けられているハンドルID </param>
        internal CDtHandleThumb(DtResizeHandleType i_handleType, int i_handleID)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_handleType, i_handleID);

                // The shorter constructors pass 0 as the handle ID and, for the private one,
                // DtResizeHandleType.None.
                HandleType = i_handleType;
                HandleID = i_handleID;

                // Setting these makes 0 a local value. A local value takes precedence over any
                // style setter for these properties.
                DraggableMargin = 0;
                ViewScale = 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor/Finalize

        #region Properties
        /// <summary> Draggableマージン </summary>
        internal double DraggableMargin
        {
            // Stored as dependency property values so they can be bound; assigning either one
            // triggers a new render.
            get { return (double)GetValue(DraggableMarginProperty); }
            set { SetValue(DraggableMarginProperty, value); }
        }

        /// <summary> ビュースケール </summary>
        internal double ViewScale
        {
            get { return (double)GetValue(ViewScaleProperty); }
            set { SetValue(ViewScaleProperty, value); }
        }

        /// <summary> サムに関係付けられているリサイズポイント種別 </summary>
        internal DtResizeHandleType HandleType
        {
            // A plain auto-property, not a dependency property, so it cannot be a binding target
            // and changing it does not re-render.
            get;
            set;
        }

        /// <summary> サムに関係付けられているハンドルID </summary>
        /// <remarks>
        /// ポリラインアノテーションの編集時にハンドル側処理の際に利用する
        /// </remarks>
        internal int HandleID
        {
            get;
            set;
        }

        #endregion Properties

        /// <summary>
        /// 情報を文字列に変換します。
        /// </summary>
        /// <returns>情報を表した文字列</returns>
        public override String ToString()
        {
            // 複数箇所から参照されるためCDtDefines.GetStringForLogMessageを使用しない
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} HandleType: {1} HandleID: {2} DraggableMargin: {3} ViewScale: {4}",
                base.ToString(), HandleType, HandleID, DraggableMargin, ViewScale);
        }

        /// <summary>
        /// テンプレートを適用したときに呼び出されます
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The template must be applied first so the visual child read below is the new
                // template root.
                base.OnApplyTemplate();

                // Apply the inverse of the view scale so the handle keeps its size on screen.
                UIElement newVisualChild = null;
                // With no visual child, newVisualChild stays null, and any previous child is
                // released below.
                if (0 < VisualChildrenCount)
                {
                    newVisualChild = GetVisualChild(0) as UIElement;
                }

                // Work is done only when the child changed, so applying the same template root
                // again does not add a second set of bindings.
                if (newVisualChild != m_visualChild)
                {
                    if (newVisualChild != null)
                    {
                        // A centered origin keeps the scaled child centered on the thumb instead
                        // of shrinking toward its top-left corner.
                        newVisualChild.RenderTransformOrigin = new Point(0.5, 0.5);
                        ScaleTransform transform = new ScaleTransform();
                        Binding xBinding = new Binding("ViewScale");
                        xBinding.Source = this;
                        xBinding.Mode = BindingMode.OneWay;
                        xBinding.Converter = new CDtInverseConverter();
                        // X and Y each get their own Binding and converter instance, but both
                        // follow the same ViewScale, so scaling stays uniform.
                        BindingOperations.SetBinding(transform, ScaleTransform.ScaleXProperty, xBinding);

                        Binding yBinding = new Binding("ViewScale");
                        yBinding.Source = this;
                        yBinding.Mode = BindingMode.OneWay;
                        yBinding.Converter = new CDtInverseConverter();
                        BindingOperations.SetBinding(transform, ScaleTransform.ScaleYProperty, yBinding);
                        // This replaces any RenderTransform the template gave the child.
                        newVisualChild.RenderTransform = transform;
                    }

                    // Clearing the old child's transform bindings stops it from tracking this
                    // thumb's ViewScale after it is replaced.
                    if (m_visualChild != null && m_visualChild.RenderTransform != null)
                    {
                        BindingOperations.ClearAllBindings(m_visualChild.RenderTransform);
                    }
                    // When the new child is null, the field becomes null as well.
                    m_visualChild = newVisualChild;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サムの表示処理
        /// </summary>
        /// <param name="drawingContext">調整対象の <see cref="DrawingContext"/> </param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // When DraggableMargin is zero or negative, nothing extra is drawn and the hit area is
            // only what the template draws.
            if (drawingContext != null && 0 < DraggableMargin)
            {
                Rect almostTransparentRect = Rect.Empty;
                // Example of the scaled case: ViewScale 0.5, Width 10, DraggableMargin 5 gives
                // width (10 + 10) / 0.5 = 40 and left edge (40 - 10) / 2 * -1 = -15. The result is
                // Rect(-15, -15, 40, 40), centered on the thumb. Height follows the same steps.
                if (0 < ViewScale)
                {
                    // Sumをビュースケールに合わせてなおかつドラッグマージンを考慮したサイズに拡大しています
                    double sumRectWidth = (Width + DraggableMargin * 2) / ViewScale;
                    double sumRectHeight = (Height + DraggableMargin * 2) / ViewScale;
                    // サムの左上座標を求めています。
                    double sumRectTopLeftX = (sumRectWidth - Width) / 2 * -1;
                    // The offset is negative half the growth, so the enlarged rectangle extends
                    // equally on every side of the thumb.
                    double sumRectTopLeftY = (sumRectHeight - Height) / 2 * -1;
                    almostTransparentRect = new Rect(sumRectTopLeftX, sumRectTopLeftY, sumRectWidth, sumRectHeight);
                }
                else
                {
                    // With no positive ViewScale, the margin is added without scaling; for
                    // example, Width and Height 10 with margin 5 gives Rect(-5, -5, 20, 20).
                    almostTransparentRect = new Rect(
                        DraggableMargin * -1, DraggableMargin * -1,
                        Width + DraggableMargin * 2, Height + DraggableMargin * 2);
                }

                // A Transparent brush, unlike a null brush, still takes part in WPF hit testing,
                // so presses inside the margin reach the thumb.
                drawingContext.DrawRectangle(Brushes.Transparent, null, almostTransparentRect);
            }
        }
    }
}
