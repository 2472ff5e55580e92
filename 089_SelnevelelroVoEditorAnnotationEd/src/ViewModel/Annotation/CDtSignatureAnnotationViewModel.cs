using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Media;


using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

using Selnevel.elroVo.Common.SystemSettings;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// View model class for Signature annotation.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "SuppressMessage for Rev4")]
    internal sealed class CDtSignatureAnnotationViewModel
        : CDtAbstractAnnotationViewModel
    {
        #region Define
        /// <summary>
        /// Constant for "IsTemporary" property name.
        /// </summary>
        internal const string PROPERTY_NAME_TEMPORARY = "IsTemporary";
        
        /// <summary>
        /// Constant for "AdornerVisibility" property name.
        /// </summary>        
        internal const string PROPERTY_NAME_ADORNER_VISIBILITY = "AdornerVisibility";
        #endregion

        #region Members
        /// <summary>
        /// Store the information of the signature annotation. 
        /// </summary>
        /// <value>The information of the signature annotation.</value>
        private CDtESealAnnotationDrawingInfo m_signatureDrawingInfo;

        /// <summary>
        /// Store the source of image which will be displayed in the signature annotation. 
        /// </summary>
        /// <value>The source of image which will be displayed in the signature annotation. </value>
        private ImageSource m_esealImage;

        /// <summary>
        /// The visibility of adorner is visible/hidden
        /// </summary>
        private Visibility _adornerVisible;
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this signature datas are Warrant or not. 
        /// </summary>
        /// <value>True if this signature datas are Warrant, false otherwise.</value>
        public bool IsWarrant
        {
            get
            {
                bool isWarrant = false;

                // This returns false when no signature info is set, instead of throwing.
                if (null != m_signatureDrawingInfo)
                {
                    isWarrant = m_signatureDrawingInfo.IsWarrant;
                }
                return isWarrant;
            }
        }

        /// <summary>
        /// Gets and sets if the visibility of adorner is visible/hidden.
        /// </summary>
        public Visibility AdornerVisibility
        {
            get
            {
                return _adornerVisible;
            }
            set
            {
                // PropertyChanged is raised only on an actual change, so assigning the current
                // value notifies nothing.
                if (_adornerVisible != value)
                {
                    _adornerVisible = value;

                    OnPropertyChanged(PROPERTY_NAME_ADORNER_VISIBILITY);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this Signature annotation is temporary or not. 
        /// </summary>
        /// <value>True if this Signature annotation is temporary, false otherwise.</value>
        public bool IsTemporary
        {
            get
            {
                // This reads m_signatureDrawingInfo without a null check, unlike IsWarrant. The
                // same goes for SignatureID and GetSourcePath. Each needs the constructor that
                // takes drawing info.
                return m_signatureDrawingInfo.IsTemporary;
            }
        }

        /// <summary>
        /// Whether can move or not.
        /// </summary>
        public override bool IsMovable
        {
            get
            {
                // A temporary signature is always movable, resizable and removable, whatever the
                // drawing info reports.
                if (IsTemporary)
                {
                    return true;
                }
                return m_drawingInfo.IsMovable();
            }
        }

        /// <summary>
        /// Is Resizable or not.
        /// </summary>
        public override bool IsResizable
        {
            get
            {
                if (IsTemporary)
                {
                    return true;
                }
                return m_drawingInfo.IsResizable();
            }
        }

        /// <summary>
        /// Get SignatureID only to judge the same annotation or not.
        /// </summary>
        public int SignatureID
        {
            get
            {
                return m_signatureDrawingInfo.SignatureID;
            }
        }

        /// <summary>
        /// Get information whether annotation can remove or not.
        /// </summary>
        internal override bool CanRemove
        {
            get
            {
                if (IsTemporary)
                {
                    return true;
                }
                return m_drawingInfo.CanRemove();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtSignatureAnnotationViewModel()
        {
            try
            {
                // The private constructor leaves both drawing info fields and the image unset, so
                // the properties that read them cannot be used on such an instance.
                CDtAbstractViewModel.s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_information">Annotation information of the signature.</param>
        internal CDtSignatureAnnotationViewModel(CDtESealAnnotationDrawingInfo i_information)
        {
            try
            {
                CDtAbstractViewModel.s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Argument = {0}", i_information);

                // The adorner is visible by default.
                _adornerVisible = Visibility.Visible;

                // Both fields refer to the same object. If either is reassigned, the other must be
                // changed to match.
                m_drawingInfo = i_information;
                m_signatureDrawingInfo = i_information;
                // The image is loaded once, here. Rendering always uses this instance, so a later
                // change to ImageSourcePath is not drawn by this view model.
                m_esealImage = CDtImageDataUtility.GetImageSource(m_signatureDrawingInfo.ImageSourcePath);
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Return string when it's converted.
        /// </summary>
        /// <returns>String when it's converted.</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                 "Base: {0} IsWarrant: {1} AdornerVisibility: {2}" +
                                 "IsTemporary: {3} IsMovable: {4} IsResizable: {5} SignatureID: {6}",
                                 base.ToString(), IsWarrant, AdornerVisibility, IsTemporary, IsMovable, IsResizable,
                                 SignatureID);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the source path of image which will be displayed in the signature annotation. 
        /// </summary>
        /// <returns>The source path of image.</returns>
        public string GetSourcePath()
        {
            return m_signatureDrawingInfo.ImageSourcePath;
        }

        /// <summary>
        /// 各アノテーションに付与されたアノテーション設定情報を取得する
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">set Adjust Invalid Property or not.</param>
        /// <returns>Annotation設定情報</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            CDtAbstractAnnotationSettings returnValue = null;

            CDtAbstractViewModel.s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                           "Argument1 = {0}", i_isAdjustInvalidProperty);
            try
            {
                // Any type other than ESEAL or SIGNATURE returns null settings.
                switch (AnnotationType)
                {
                    case PDFModelCommon.AnnotationTypes.ESeal:
                    case PDFModelCommon.AnnotationTypes.Signature:

                        CDtSignatureAnnotationSettings signatureAnnotationSettings = new CDtSignatureAnnotationSettings();
                        signatureAnnotationSettings.Author = Author;
                        signatureAnnotationSettings.AnnotationType = AnnotationType;
                        // The settings carry the image only by path; ESealData is always left
                        // null.
                        signatureAnnotationSettings.ESealData = null;
                        signatureAnnotationSettings.ESealDataImagePath = m_signatureDrawingInfo.ImageSourcePath;
                        signatureAnnotationSettings.IsWarrant = IsWarrant;
                        returnValue = signatureAnnotationSettings;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                             "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Resize Annotation.
        /// </summary>
        /// <param name="i_horizontalChange">Horizontal change by drag</param>
        /// <param name="i_verticalChange">Vertical change by drag</param>
        /// <param name="i_resizingHandle">Resize handle type</param>
        /// <param name="i_isShiftKeyDown">Is SHIFT key down</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "SuppressMessage for Rev4")]
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange,
                                                DtResizeHandleType i_resizingHandle, bool i_isShiftKeyDown)
        {
            try
            {
                CDtAbstractViewModel.s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Argument = {0}, {1}, {2}, {3}",
                                                               i_horizontalChange,
                                                               i_verticalChange,
                                                               i_resizingHandle,
                                                               i_isShiftKeyDown);
                if (IsResizable)
                {
                    // The resizable area is fixed on the first call of a drag, while IsResizing is
                    // still false. Later calls in the same drag reuse it.
                    if (!IsResizing)
                    {
                        // Get resizable area from canvas.
                        m_resizableArea = GetResizableArea(m_resizableArea, GetMovingViewRect(), i_resizingHandle,
                                                           m_drawingInfo.MinimumAnnotationSize);
                    }

                    IsResizing = true;

                    double rotateAngle = m_drawingInfo.RotateAngle;
                    switch (i_resizingHandle)
                    {
                        case DtResizeHandleType.TopCenter:
                        case DtResizeHandleType.RightCenter:
                        case DtResizeHandleType.BottomCenter:
                        case DtResizeHandleType.LeftCenter:
                            {
                                // Middle handles keep the aspect ratio by default, the reverse of
                                // the shape model. Shift releases it only at multiples of 90
                                // degrees after flooring (for example 180.4). At other angles,
                                // Shift is ignored and the ratio stays fixed.
                                if (0 == ((int)Math.Floor(rotateAngle) % 90) && i_isShiftKeyDown)
                                {
                                    Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                }
                                else
                                {
                                    ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                }
                            }
                            break;
                        default:
                            // Corner handles always resize freely, whatever the angle or Shift.
                            // Unlike the shape model, no original size is recalculated and nothing
                            // is snapshotted for a cancel.
                            Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            break;
                    }
                }
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update Render Data.
        /// </summary>
        /// <param name="i_renderMode">Render Mode</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Argument = {0}", i_renderMode);

                DtRenderMode renderMode = i_renderMode;
                if (DtRenderMode.None.Equals(renderMode))
                {
                    renderMode = GetCurrentRenderMode();
                }

                Drawing drawing = null;
                if (!DtRenderMode.None.Equals(renderMode))
                {
                    switch (AnnotationType)
                    {
                        case PDFModelCommon.AnnotationTypes.ESeal:
                        case PDFModelCommon.AnnotationTypes.Signature:
                            {
                                // Get the rotated image visual.
                                Visual visual =
                                    CDtAnnotationDrawer.GetImageAnnotationVisual(m_esealImage, m_drawingInfo.RotateAngle);

                                DrawingGroup drawingGroup = new DrawingGroup();
                                // The drawing group's content is committed only when the context
                                // is closed, which the using block guarantees before the group is
                                // handed on.
                                using (DrawingContext dc = drawingGroup.Open())
                                {
                                    dc.DrawRectangle(new VisualBrush(visual), null,
                                                     new Rect(0, 0, Width, Height));
                                }
                                drawing = drawingGroup;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // A null drawing for a None mode or an unlisted type clears whatever was drawn
                // before.
                RenderDrawing = drawing;
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
