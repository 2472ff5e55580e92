/*
 * Implements a WPF thumb for a manuscript-text annotation that positions and sizes itself on a
 * Canvas from its own AnnotationX, AnnotationY, AnnotationWidth and AnnotationHeight values, and
 * draws through a CDtFrameAdorner whose visibility follows AdornerVisibility.
 * InitializeRenderBinding links the frame adorner's RenderGeometry to the thumb's DataContext.
 * That link uses the DataContext object present when the method runs, so it must be called after
 * the DataContext is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// フリーハンド用アノテーション要素のThumbクラスです
    /// </summary>
    internal class CDtManuscriptTextAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region コンストラクタ

        /// <summary>
        /// フリーハンド用アノテーション要素のThumbクラスのデフォルトコンストラクタです
        /// </summary>
        public CDtManuscriptTextAnnotationThumb()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //アドーナの生成
                m_adorner = new CDtFrameAdorner(this);
                //Canvas Position Binding
                Binding l_xBinding = new Binding("AnnotationX");
                // The path is resolved against the thumb itself, not its DataContext, as in the
                // bindings that follow.
                l_xBinding.Source = this;
                l_xBinding.Mode = BindingMode.OneWay;
                SetBinding(Canvas.LeftProperty, l_xBinding);

                Binding l_yBinding = new Binding("AnnotationY");
                l_yBinding.Source = this;
                l_yBinding.Mode = BindingMode.OneWay;
                SetBinding(Canvas.TopProperty, l_yBinding);

                //Width Height Binding
                Binding l_widthBinding = new Binding("AnnotationWidth");
                l_widthBinding.Source = this;
                l_widthBinding.Mode = BindingMode.OneWay;
                SetBinding(WidthProperty, l_widthBinding);

                Binding l_heightBinding = new Binding("AnnotationHeight");
                l_heightBinding.Source = this;
                l_heightBinding.Mode = BindingMode.OneWay;
                SetBinding(HeightProperty, l_heightBinding);

                // Only visibility is bound in the constructor; the geometry to draw is supplied
                // later by InitializeRenderBinding.
                Binding l_visibilityBinding = new Binding("AdornerVisibility");
                l_visibilityBinding.Source = this;
                l_visibilityBinding.Mode = BindingMode.OneWay;
                m_adorner.SetBinding(UIElement.VisibilityProperty, l_visibilityBinding);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        /// <summary>
        /// オブジェクトの文字列展開を行います。
        /// </summary>
        /// <returns>フィールドの文字列を返却する</returns>
        public override string ToString()
        {
            // Adds nothing beyond the base text, since this class keeps no fields of its own.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
            "Base: {0}",
            base.ToString());
        }

        /// <summary>
        /// TextFrameAdornerのRender表示用のDataBinding初期化処理
        /// </summary>
        internal void InitializeRenderBinding()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                Binding l_renderBinding = new Binding("RenderGeometry");
                // The source is fixed to the DataContext object present at call time, so a later
                // DataContext change is not followed. Calling the method again replaces the
                // binding on the adorner.
                l_renderBinding.Source = DataContext;
                l_renderBinding.Mode = BindingMode.OneWay;
                m_adorner.SetBinding(CDtFrameAdorner.RenderGeometryProperty, l_renderBinding);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
