/*
 * Thumb used for an annotation of an unrecognized kind. It shows a corner-and-midpoint adorner
 * with a fixed icon and takes its canvas position and size from its own annotation properties. The
 * constructor builds the adorner from two resource styles and loads the icon from a pack URI. It
 * then wires one-way bindings from AnnotationX, AnnotationY, AnnotationWidth, AnnotationHeight,
 * IsMoving and AdornerVisibility to the thumb and the adorner. The resize setup adds only the
 * preparing command binding to the adorner, on top of the base setup.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// Unknownアノテーションのトラックコントロールです。
    /// </summary>
    /// <remarks>本クラスは、Unknownアノテーションの表示、操作を行うdll生成時に未知のアノテーションであった場合、使用されるThumbクラスです。</remarks>
    /// <threadsafety instance="false"/>
    internal class CDtUnknownAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region Constants

        /// <summary> THUMBアイコンURI </summary>
        private const String UNKNOWN_ICON_URI = "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/other_annotation-s.png";

        #endregion Constants

        #region Constructor/Finalize
        /// <summary>標準コンストラクタ</summary>
        public CDtUnknownAnnotationThumb()
        {
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // FindResource throws when the key cannot be resolved; "as Style" yields null when
                // the resource exists but is not a Style.
                Style thumbStyle = FindResource("TrackUnknown_ThumbStyle") as Style;
                Style rectangleStyle = FindResource("TrackUnknown_RectangleStyle") as Style;

                // Stored in the base field m_adorner; the casts below and in
                // InitializeResizeCommandBinding rely on it being this adorner type.
                m_adorner = new CDtCornerAndMidpointAdorner(this, false, thumbStyle, rectangleStyle, null, false);

                //バインディングを設定
                ImageSourceConverter converter = new ImageSourceConverter();
                ImageSource img = converter.ConvertFromString(UNKNOWN_ICON_URI) as ImageSource;
                // When the URI does not yield an ImageSource, no icon is set on the adorner.
                if (img != null)
                {
                    (m_adorner as CDtCornerAndMidpointAdorner).SetIcon(img);
                }

                // UnknownアノテーションのX座標と値のバインディングを行います
                Binding bindAnnotationX = new Binding("AnnotationX");
                // Source is the thumb itself, so these bindings read its own properties regardless
                // of DataContext.
                bindAnnotationX.Source = this;
                bindAnnotationX.Mode = BindingMode.OneWay;
                // Canvas.Left and Canvas.Top only take effect when the thumb's parent is a Canvas.
                SetBinding(Canvas.LeftProperty, bindAnnotationX);

                // UnknownアノテーションのY座標と値のバインディングを行います
                Binding bindAnnotationY = new Binding("AnnotationY");
                bindAnnotationY.Source = this;
                bindAnnotationY.Mode = BindingMode.OneWay;
                SetBinding(Canvas.TopProperty, bindAnnotationY);

                // Unknownアノテーションの幅と値のバインディングを行います
                Binding widthBinding = new Binding("AnnotationWidth");
                widthBinding.Source = this;
                widthBinding.Mode = BindingMode.OneWay;
                // One Binding object drives both the adorner's layout width and the thumb's own
                // Width, so the two stay equal.
                m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, widthBinding);
                SetBinding(FrameworkElement.WidthProperty, widthBinding);

                // Unknownアノテーションの高さと値のバインディングを行います
                Binding heightBinding = new Binding("AnnotationHeight");
                heightBinding.Source = this;
                heightBinding.Mode = BindingMode.OneWay;
                // Same pattern as the width: the adorner's layout height and the thumb's Height
                // follow AnnotationHeight together.
                m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, heightBinding);
                SetBinding(FrameworkElement.HeightProperty, heightBinding);

                // アイコンの表示非表示を移動中で切り替えます
                Binding iconVisibilityBinding = new Binding("IsMoving");
                iconVisibilityBinding.Source = this;
                iconVisibilityBinding.Mode = BindingMode.OneWay;
                // The negating converter shows the icon when IsMoving is false and hides it during
                // a move.
                iconVisibilityBinding.Converter = new CDtBooleanNegativeConverter();
                m_adorner.SetBinding(CDtCornerAdorner.IsIconVisibleProperty, iconVisibilityBinding);

                //アドーナの表示非表示バインディングを行います
                Binding adornarVisibilityBinding = new Binding("AdornerVisibility");
                adornarVisibilityBinding.Source = this;
                adornarVisibilityBinding.Mode = BindingMode.OneWay;
                // The whole adorner's Visibility follows the thumb's AdornerVisibility.
                m_adorner.SetBinding(UIElement.VisibilityProperty, adornarVisibilityBinding);

            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor/Finalize

        /// <summary>
        /// 情報を文字列に変換します。
        /// </summary>
        /// <returns>情報を表した文字列</returns>
        public override String ToString()
        {
            // 複数箇所から参照されるためCDtDefines.GetStringForLogMessageを使用しない
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
        }

        /// <summary>
        /// アノテーションリサイズのCommandBinding設定を初期化する
        /// </summary>
        /// <param name="i_resizePreparing"> リサイズ準備用のCommandBinding </param>
        /// <param name="i_resizeStarted"> リサイズ開始用のCommandBinding </param>
        /// <param name="i_resizing"> リサイズ中用のCommandBinding </param>
        /// <param name="i_resizeCompleted"> リサイズ完了用のCommandBinding </param>
        /// <param name="i_resizeCancel"> リサイズ中止用のCommandBinding </param>
        internal override void InitializeResizeCommandBinding(
            CommandBinding i_resizePreparing,
            CommandBinding i_resizeStarted,
            CommandBinding i_resizing,
            CommandBinding i_resizeCompleted,
            CommandBinding i_resizeCancel)
        {
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}, {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // The base setup runs first. After it, the preparing binding is also added to the
                // adorner, so the adorner's handles can raise resize preparation.
                // i_resizePreparing must not be null here.
                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // The "as RoutedCommand" cast gives null when the binding's command is not a
                // RoutedCommand.
                m_adorner.CommandBindings.Add(i_resizePreparing);
                (m_adorner as CDtCornerAdorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
