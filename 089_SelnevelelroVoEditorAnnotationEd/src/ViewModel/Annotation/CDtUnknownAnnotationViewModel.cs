/*
 * View model for an annotation handled by no dedicated type. It keeps the drawing info given at
 * construction in the inherited m_drawingInfo field. Requests for its settings return null, and
 * its render update reads only the annotation type.
 */
using System.Windows;
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    internal sealed class CDtUnknownAnnotationViewModel : CDtAbstractAnnotationViewModel
    {
        /// <summary>
        /// Private, so outside code can only create instances through the constructor that takes
        /// drawing info. This one only logs.
        /// </summary>
        private CDtUnknownAnnotationViewModel()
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

        internal CDtUnknownAnnotationViewModel(CDtUnknownAnnotationDrawingInfo i_information)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_information);
                // The argument is stored as is. If it is null, UpdateRenderData throws when it
                // reads AnnotationType.
                m_drawingInfo = i_information;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            // returnVal is never assigned, so callers receive null for either argument value. The
            // flag is only logged.
            CDtAbstractAnnotationSettings returnVal = null;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_isAdjustInvalidProperty);

                AnnotationTypes annotationType = AnnotationType;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnVal);
            }
            return returnVal;
        }

        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_renderMode);

                // Only reads the type from m_drawingInfo. The render mode is logged and nothing
                // else is changed.
                AnnotationTypes AnnotationType = m_drawingInfo.AnnotationType;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }
    }
}
