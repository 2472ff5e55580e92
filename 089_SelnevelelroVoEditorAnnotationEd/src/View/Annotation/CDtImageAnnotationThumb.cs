/*
 * This file attaches a corner-and-midpoint adorner to an image annotation thumb and keeps the two
 * in step. The constructor creates the adorner and binds position, size and adorner visibility
 * one-way from the thumb's AnnotationX, AnnotationY, AnnotationWidth, AnnotationHeight and
 * AdornerVisibility. InitializeResizeCommandBinding adds the five resize command bindings to that
 * adorner and gives it their routed commands. Both methods depend on m_adorner being a
 * CDtCornerAndMidpointAdorner, which the constructor sets.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// Class which represents Image Annotation Thumb.
    /// </summary>
    internal class CDtImageAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region "Operation(s)/Constructor(s)"

        /// <summary>
        /// Get the command binding related to Resize command Resize commands like
        /// Resize preparing
        /// Resize started
        /// Resizing
        /// Resize Completed
        /// Resize Canceled
        /// </summary>
        /// <param name="i_resizePreparing">Command to prepare the resizing</param>
        /// <param name="i_resizeStarted">Command to do the intialization on start of resizing</param>
        /// <param name="i_resizing">Command tp do resize operation</param>
        /// <param name="i_resizeCompleted">Command when resizing completed</param>
        /// <param name="i_resizeCancel">Command ti cancel the resizing</param>
        internal override void InitializeResizeCommandBinding(CommandBinding i_resizePreparing,
          CommandBinding i_resizeStarted,
         CommandBinding i_resizing, CommandBinding i_resizeCompleted, CommandBinding i_resizeCancel)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                  "Argument = {0}, {1}, {2}, {3}, {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                //Calling base class 
                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // Each binding is added to the adorner's CommandBindings, and the matching command
                // property is set from it. The as-cast depends on the constructor having created a
                // CDtCornerAndMidpointAdorner. If a binding's Command is not a RoutedCommand, that
                // property is set to null.
                this.m_adorner.CommandBindings.Add(i_resizePreparing);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;

                this.m_adorner.CommandBindings.Add(i_resizeStarted);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;

                this.m_adorner.CommandBindings.Add(i_resizing);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizingCommand = i_resizing.Command as RoutedCommand;

                this.m_adorner.CommandBindings.Add(i_resizeCompleted);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;

                this.m_adorner.CommandBindings.Add(i_resizeCancel);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                  string.Empty);
            }
        }

        /// <summary>
        /// Constructs the object.
        /// </summary>
        public CDtImageAnnotationThumb()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                  string.Empty);

                // The adorner must exist before the bindings below, because the width, height and
                // visibility bindings target it.
                this.m_adorner = new CDtCornerAndMidpointAdorner(this);

                // Source = this makes each path resolve on the thumb itself rather than its
                // DataContext, and OneWay means layout never writes back to the Annotation
                // properties.
                Binding xBinding = new Binding("AnnotationX");
                xBinding.Source = this;
                xBinding.Mode = BindingMode.OneWay;
                // Canvas.Left and Canvas.Top take effect only when the thumb's parent is a Canvas.
                this.SetBinding(Canvas.LeftProperty, xBinding);

                Binding yBinding = new Binding("AnnotationY");
                yBinding.Source = this;
                yBinding.Mode = BindingMode.OneWay;
                this.SetBinding(Canvas.TopProperty, yBinding);

                Binding widthBinding = new Binding("AnnotationWidth");
                widthBinding.Source = this;
                widthBinding.Mode = BindingMode.OneWay;
                // One Binding object serves two targets, the adorner's layout width and the
                // thumb's Width, so both follow AnnotationWidth; the height binding below does the
                // same.
                this.m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, widthBinding);
                this.SetBinding(WidthProperty, widthBinding);

                Binding heightBinding = new Binding("AnnotationHeight");
                heightBinding.Source = this;
                heightBinding.Mode = BindingMode.OneWay;
                this.m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, heightBinding);
                this.SetBinding(HeightProperty, heightBinding);

                Binding visibility = new Binding("AdornerVisibility");
                visibility.Source = this;
                visibility.Mode = BindingMode.OneWay;
                // Only the adorner's Visibility follows AdornerVisibility; the thumb's own
                // Visibility is left unbound.
                this.m_adorner.SetBinding(VisibilityProperty, visibility);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                     string.Empty);
            }
        }

        /// <summary>
        /// Overrides To string method
        /// </summary>
        /// <returns>String FormedImage Annotation thumb data</returns>
        public override string ToString()
        {
            // This formats with the current culture and adds nothing beyond the base class text.
            return String.Format((IFormatProvider)System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion
    }
}
