/*
 * Wraps an ink annotation in a thumb whose canvas position and size follow its own annotation
 * coordinates, with a corner adorner that takes the same size and shows or hides on its own. The
 * constructor builds the adorner and sets up one-way bindings from the thumb's AnnotationX,
 * AnnotationY, AnnotationWidth, AnnotationHeight and AdornerVisibility properties to the thumb and
 * to that adorner. InitializeResizeCommandBinding is called afterwards to give the adorner the
 * five resize command bindings, so it relies on the adorner the constructor created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    internal class CDtInkAnnotationThumb : CDtAbstractAnnotationThumb
    {
        /// <summary>
        /// The try/finally logs the end of the constructor even if creating the adorner or setting
        /// a binding throws, so each start entry in the log has a matching end entry.
        /// </summary>
        public CDtInkAnnotationThumb()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // The adorner is created before any binding because the width, height and
                // visibility bindings below target it, and it receives this thumb as its element.
                m_adorner = new CDtCornerAdorner(this);

                // バインディング
                // CDtInkAnnotationThumb.AnnotationX→Canvas.Left
                {
                    // With Source set to the thumb itself and OneWay mode, a change to AnnotationX
                    // moves the thumb on its parent Canvas, while changes to Canvas.Left are never
                    // written back into AnnotationX.
                    Binding binding = new Binding("AnnotationX");
                    binding.Source = this;
                    binding.Mode = BindingMode.OneWay;
                    this.SetBinding(Canvas.LeftProperty, binding);
                }
                // CDtInkAnnotationThumb.AnnotationY→Canvas.Top
                {
                    Binding binding = new Binding("AnnotationY");
                    binding.Source = this;
                    binding.Mode = BindingMode.OneWay;
                    this.SetBinding(Canvas.TopProperty, binding);
                }
                // CDtInkAnnotationThumb.AnnotationWidth→CDtCornerAdorner.LayoutWidth
                // CDtInkAnnotationThumb.AnnotationWidth→CDtInkAnnotationThumb.Width
                {
                    // One Binding object feeds two targets, the adorner's LayoutWidth and the
                    // thumb's Width, so both follow AnnotationWidth without a separate sync step;
                    // the height block below does the same with AnnotationHeight.
                    Binding binding = new Binding("AnnotationWidth");
                    binding.Source = this;
                    binding.Mode = BindingMode.OneWay;
                    m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, binding);
                    this.SetBinding(WidthProperty, binding);
                }
                // CDtInkAnnotationThumb.AnnotationHeight→CDtCornerAdorner.LayoutHeight
                // CDtInkAnnotationThumb.AnnotationHeight→CDtInkAnnotationThumb.Height
                {
                    Binding binding = new Binding("AnnotationHeight");
                    binding.Source = this;
                    binding.Mode = BindingMode.OneWay;
                    m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, binding);
                    this.SetBinding(HeightProperty, binding);
                }
                // CDtInkAnnotationThumb.AdornerVisibility→CDtCornerAdorner.Visibility
                {
                    // Only the adorner's visibility is bound here, so AdornerVisibility can hide
                    // the adorner while the thumb itself stays visible.
                    Binding binding = new Binding("AdornerVisibility");
                    binding.Source = this;
                    binding.Mode = BindingMode.OneWay;
                    m_adorner.SetBinding(UIElement.VisibilityProperty, binding);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Prefixes the base description with Base: because the class adds no state of its own to
        /// report.
        /// </summary>
        public override string ToString()
        {
            return
$@"Base:{base.ToString()}";
        }

        /// <summary>
        /// Each of the five bindings is added to the adorner's CommandBindings, and its command,
        /// cast to RoutedCommand, is stored in the matching adorner property; a command that is not
        /// a RoutedCommand is stored as null. Calling this again adds the bindings a second time.
        /// </summary>
        internal override void InitializeResizeCommandBinding(CommandBinding i_resizePreparing,
                                                              CommandBinding i_resizeStarted,
                                                              CommandBinding i_resizing,
                                                              CommandBinding i_resizeCompleted,
                                                              CommandBinding i_resizeCancel)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);
                {
                    this.m_adorner.CommandBindings.Add(i_resizePreparing);
                    (this.m_adorner as CDtCornerAdorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;
                }
                {
                    this.m_adorner.CommandBindings.Add(i_resizeStarted);
                    (this.m_adorner as CDtCornerAdorner).ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;
                }
                {
                    this.m_adorner.CommandBindings.Add(i_resizing);
                    (this.m_adorner as CDtCornerAdorner).ResizingCommand = i_resizing.Command as RoutedCommand;
                }
                {
                    this.m_adorner.CommandBindings.Add(i_resizeCompleted);
                    (this.m_adorner as CDtCornerAdorner).ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;
                }
                {
                    this.m_adorner.CommandBindings.Add(i_resizeCancel);
                    (this.m_adorner as CDtCornerAdorner).ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
