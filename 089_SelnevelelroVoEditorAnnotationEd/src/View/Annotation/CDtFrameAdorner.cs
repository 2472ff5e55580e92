using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// It will be used to draw frame.
    /// </summary>
    internal class CDtFrameAdorner : CDtAbstractAdorner
    {
        #region "Field(s)"

        /// <summary>
        /// This is dependency property defination.
        /// This stores the path.
        /// </summary>
        internal static readonly DependencyProperty RenderGeometryProperty
         = DependencyProperty.Register("RenderGeometry", typeof(Geometry), typeof(CDtFrameAdorner), new FrameworkPropertyMetadata(null,
         FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// This field holds the Selected Text Pen property value.
        /// </summary>
        private Pen m_renderPen = null;

        #endregion

        #region "Propert(ies)"

        /// <summary>
        /// To store path data
        /// </summary>
        internal Geometry RenderGeometry
        {
            get
            {
                return (Geometry)this.GetValue(RenderGeometryProperty);
            }
            set
            {
                // Assigning a different geometry triggers a redraw, because the property is
                // registered with AffectsRender.
                this.SetValue(RenderGeometryProperty, value);
            }
        }

        #endregion

        #region "Operation(s)"

        /// <summary>
        /// Constructor.
        /// </summary>
        internal CDtFrameAdorner(UIElement i_adornedElement)
            : base(i_adornedElement)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                   "Argument = {0}", i_adornedElement);

                // The pen is looked up once and cached, so later changes to the resource are not
                // picked up. If the resource is not a Pen, the cast leaves the field null and
                // OnRender draws nothing.
                this.m_renderPen = this.FindResource("SelectedTextPen") as Pen;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Override the content.presenter drawing, to display the new adorner position.
        /// </summary>
        /// <param name="drawingContext">Drawing context.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                         "Argument = {0}", drawingContext);

                // Checked inside the try so the end-of-function log is still written when it
                // throws.
                if (drawingContext == null)
                {
                    throw new ArgumentNullException("drawingContext");
                }

                if (this.RenderGeometry != null && this.m_renderPen != null)
                {
                    // With a null brush only the outline is stroked and nothing is filled, so the
                    // annotation under the frame stays visible.
                    drawingContext.DrawGeometry(null, this.m_renderPen, this.RenderGeometry);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Overrides toString.
        /// </summary>
        /// <returns>String formed by member objects.</returns>
        public override string ToString()
        {
            return String.Format((IFormatProvider)System.Globalization.CultureInfo.CurrentCulture, "Base : {0} RenderGeometry : {1}",
               base.ToString(), this.RenderGeometry);
        }

        #endregion
    }
}
