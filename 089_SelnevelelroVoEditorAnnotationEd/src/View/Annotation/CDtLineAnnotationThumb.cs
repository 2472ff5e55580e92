/*
 * Implements a WPF thumb for a line annotation that places and sizes itself on a Canvas from its
 * own AnnotationX, AnnotationY, AnnotationWidth and AnnotationHeight values, and draws its line
 * through a CDtLineAdorner fed by StartLinePoint and, optionally, EndLinePoint. When refraction is
 * enabled, a second CDtPointAdorner shows the RefractionPoints collection and shares the line
 * adorner's edit-limit state and visibility. Each base-class setup override does the base work for
 * the line adorner first and then repeats the step for the point adorner when it exists: adding it
 * to the adorner layer, giving it a data context, wiring the resize commands and capturing the
 * mouse.
 */
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    internal class CDtLineAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region DependencyProperty

        /// <summary>
        /// Defaults to (0,0); a change only triggers a re-render of the thumb and reaches the
        /// adorner's StartPoint through the one-way binding made in the constructor.
        /// </summary>
        internal static readonly DependencyProperty StartLinePointProperty =
                 DependencyProperty.Register("StartLinePoint",
                                             typeof(Point),
                                             typeof(CDtLineAnnotationThumb),
                                             new FrameworkPropertyMetadata(
                                                   new Point(0, 0),
                                                   FrameworkPropertyMetadataOptions.AffectsRender
                                             )
          );

        internal Point StartLinePoint
        {
            get { return (Point)GetValue(StartLinePointProperty); }
            set { SetValue(StartLinePointProperty, value); }
        }

        /// <summary>
        /// Has no default collection, so it is null until assigned. Measure, arrange and render are
        /// redone only when the whole collection is replaced, not when items are added to or
        /// removed from it.
        /// </summary>
        internal static readonly DependencyProperty RefractionPointsProperty =
                 DependencyProperty.Register("RefractionPoints",
                                             typeof(ObservableCollection<CDtPointData>),
                                             typeof(CDtLineAnnotationThumb),
                                             new FrameworkPropertyMetadata(
                                                   default(ObservableCollection<CDtPointData>),
                                                   FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                   FrameworkPropertyMetadataOptions.AffectsArrange |
                                                   FrameworkPropertyMetadataOptions.AffectsRender
                                             )
          );

        internal ObservableCollection<CDtPointData> RefractionPoints
        {
            get { return (ObservableCollection<CDtPointData>)GetValue(RefractionPointsProperty); }
            set { SetValue(RefractionPointsProperty, value); }
        }

        /// <summary>
        /// Reaches the adorner only for thumbs built with i_isEndEnabled set to true; otherwise the
        /// adorner's EndPoint is never bound to it.
        /// </summary>
        internal static readonly DependencyProperty EndLinePointProperty =
                 DependencyProperty.Register("EndLinePoint",
                                             typeof(Point),
                                             typeof(CDtLineAnnotationThumb),
                                             new FrameworkPropertyMetadata(
                                                   new Point(0, 0),
                                                   FrameworkPropertyMetadataOptions.AffectsRender
                                             )
          );

        internal Point EndLinePoint
        {
            get { return (Point)GetValue(EndLinePointProperty); }
            set { SetValue(EndLinePointProperty, value); }
        }

        #endregion
        #region コンストラクタ

        /// <summary>
        /// Used as the log prefix in the overrides instead of GetType().Name, so their log lines
        /// carry this class name even when called on a subclass.
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtLineAnnotationThumb";

        /// <summary>
        /// Stays null unless the constructor was asked for refraction, and every override checks it
        /// before use.
        /// </summary>
        protected CDtPointAdorner m_refractionAdorner;

        /// <summary>
        /// Creates no adorners and only logs; it cannot be called from outside this class.
        /// </summary>
        private CDtLineAnnotationThumb()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// i_isRefractionEnabled adds the point adorner for the refraction points, and
        /// i_isEndEnabled binds the end point into the line adorner.
        /// </summary>
        public CDtLineAnnotationThumb(bool i_isRefractionEnabled, bool i_isEndEnabled)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_isRefractionEnabled, i_isEndEnabled);
                //アドーナの生成
                m_adorner = new CDtLineAdorner(this);
                //Canvas Position Binding
                Binding l_xBinding = new Binding("AnnotationX");
                // The path is resolved against the thumb itself rather than its DataContext, so
                // the Canvas position follows the thumb's own AnnotationX value. The other
                // bindings with Source set to this work the same way.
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

                Binding l_startPointBinding = new Binding("StartLinePoint");
                l_startPointBinding.Source = this;
                l_startPointBinding.Mode = BindingMode.OneWay;
                // The start point is pushed only into the adorner; it does not change the thumb's
                // own layout.
                m_adorner.SetBinding(CDtLineAdorner.StartPointProperty, l_startPointBinding);

                //Adornerを使用する場合
                if (i_isRefractionEnabled)
                {
                    //線モードを現状維持に設定する
                    (m_adorner as CDtLineAdorner).IsResigingRaiseOnShiftChange = false;

                    // The point adorner is created here but is not shown until InitializeAdorner
                    // adds it to the adorner layer.
                    m_refractionAdorner = new CDtPointAdorner(this);

                    Binding l_refractionPointsBinding = new Binding("RefractionPoints");
                    l_refractionPointsBinding.Source = this;
                    l_refractionPointsBinding.Mode = BindingMode.OneWay;
                    m_refractionAdorner.SetBinding(CDtPointAdorner.PointsProperty, l_refractionPointsBinding);

                    // The source is the line adorner, not the thumb, so the point adorner always
                    // shows the same edit-limit state as the line adorner.
                    Binding l_adornerEditLimitBinding = new Binding("EditLimitState");
                    l_adornerEditLimitBinding.Source = m_adorner;
                    l_adornerEditLimitBinding.Mode = BindingMode.OneWay;
                    m_refractionAdorner.SetBinding(CDtAbstractAdorner.EditLimitStateProperty, l_adornerEditLimitBinding);

                    Binding l_refractionVisibilityBinding = new Binding("AdornerVisibility");
                    l_refractionVisibilityBinding.Source = this;
                    l_refractionVisibilityBinding.Mode = BindingMode.OneWay;
                    m_refractionAdorner.SetBinding(UIElement.VisibilityProperty, l_refractionVisibilityBinding);
                }

                // When this is false, the adorner's EndPoint keeps whatever value it holds on its
                // own.
                if (i_isEndEnabled == true)
                {
                    Binding l_endPointBinding = new Binding("EndLinePoint");
                    l_endPointBinding.Source = this;
                    l_endPointBinding.Mode = BindingMode.OneWay;
                    m_adorner.SetBinding(CDtLineAdorner.EndPointProperty, l_endPointBinding);
                }

                // The line adorner and, when present, the point adorner are bound to the same
                // AdornerVisibility value, so they are shown and hidden together.
                Binding l_visibilityBinding = new Binding("AdornerVisibility");
                l_visibilityBinding.Source = this;
                l_visibilityBinding.Mode = BindingMode.OneWay;
                m_adorner.SetBinding(UIElement.VisibilityProperty, l_visibilityBinding);

                // Removes the dashed focus rectangle that WPF would otherwise draw around the
                // focused thumb.
                FocusVisualStyle = null;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region override
        /// <summary>
        /// オブジェクトの文字列展開を行います。
        /// </summary>
        /// <returns>フィールドの文字列を返却する</returns>
        public override string ToString()
        {
            // RefractionPoints is formatted through the collection's own ToString, so the item
            // values are not listed, and a null collection prints as empty text.
            return string.Format(CultureInfo.CurrentCulture,
            "Base: {0} EndLinePoint: {1} RefractionPoints: {2} StartLinePoint: {3}",
            base.ToString(), EndLinePoint, RefractionPoints, StartLinePoint);
        }

        internal override void InitializeAdorner()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The base call adds the line adorner first, and the point adorner is added after
                // it.
                base.InitializeAdorner();
                if (m_refractionAdorner != null)
                {
                    // GetAdornerLayer searches up the visual tree, so this expects the thumb to
                    // already sit under an element that provides an adorner layer.
                    System.Windows.Documents.AdornerLayer.GetAdornerLayer(this).Add(m_refractionAdorner);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        internal override void SetAdornerDataContext(object i_dataContext)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dataContext);
                base.SetAdornerDataContext(i_dataContext);
                if (m_refractionAdorner != null)
                {
                    // Both adorners get the same data context, so any binding in them without an
                    // explicit source resolves against the same object.
                    m_refractionAdorner.DataContext = i_dataContext;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        internal override void InitializeResizeCommandBinding(
            CommandBinding i_resizePreparing,
            CommandBinding i_resizeStarted,
            CommandBinding i_resizing,
            CommandBinding i_resizeCompleted,
            CommandBinding i_resizeCancel
        )
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);
                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // The casts rely on m_adorner being the CDtLineAdorner created in the constructor.
                // Each binding is added so that the adorner handles the command, and the command
                // itself is stored so the adorner can raise it. If a binding's command is not a
                // RoutedCommand, the stored value is null.
                m_adorner.CommandBindings.Add(i_resizePreparing);
                (m_adorner as CDtLineAdorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;

                m_adorner.CommandBindings.Add(i_resizeStarted);
                (m_adorner as CDtLineAdorner).ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;

                m_adorner.CommandBindings.Add(i_resizing);
                (m_adorner as CDtLineAdorner).ResizingCommand = i_resizing.Command as RoutedCommand;

                m_adorner.CommandBindings.Add(i_resizeCompleted);
                (m_adorner as CDtLineAdorner).ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;

                m_adorner.CommandBindings.Add(i_resizeCancel);
                (m_adorner as CDtLineAdorner).ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;

                // The same CommandBinding instances are shared with the point adorner, so a resize
                // started from a refraction handle runs the same handlers as one started from a
                // line handle.
                if (m_refractionAdorner != null)
                {
                    m_refractionAdorner.CommandBindings.Add(i_resizePreparing);
                    m_refractionAdorner.ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;

                    m_refractionAdorner.CommandBindings.Add(i_resizeStarted);
                    m_refractionAdorner.ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;

                    m_refractionAdorner.CommandBindings.Add(i_resizing);
                    m_refractionAdorner.ResizingCommand = i_resizing.Command as RoutedCommand;

                    m_refractionAdorner.CommandBindings.Add(i_resizeCompleted);
                    m_refractionAdorner.ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;

                    m_refractionAdorner.CommandBindings.Add(i_resizeCancel);
                    m_refractionAdorner.ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;

                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        internal override void SetHandleMouseCapture(DtResizeHandleType i_handleType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_handleType);

                // If m_adorner is not a handle adorner, the cast gives null and no capture is made
                // for it.
                CDtAbstractHandleAdorner l_adorner = m_adorner as CDtAbstractHandleAdorner;
                if (l_adorner != null)
                {
                    l_adorner.CaptureMouse(i_handleType);
                }

                // The same handle type is passed on, so both adorners are asked to capture the
                // mouse for one drag.
                if (m_refractionAdorner != null)
                {
                    (m_refractionAdorner as CDtAbstractHandleAdorner).CaptureMouse(i_handleType);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
