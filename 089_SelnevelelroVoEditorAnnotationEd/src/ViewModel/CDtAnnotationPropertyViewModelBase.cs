using System;
using System.Windows;
using System.Collections.Generic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Base View Model of Annotation Property pane
    /// </summary>
    internal class CDtAnnotationPropertyViewModelBase : CDtViewModelBase, IDisposable
    {
        #region Fields
        private bool m_disposed = false;
        private bool m_disposing = false;
        /// <summary>
        /// Per thread, this starts null, and each construction with a status view model replaces
        /// it. All instances on that thread share the newest dictionary, and the methods below read
        /// it without a null check.
        /// </summary>
        [ThreadStatic] // Keep resumption for referring from all ViewModel.
        private static IDictionary<DtAnnotationPropertyTypes, CDtSetPropertyDataResult> 
                                s_resumptionDictionary = null;
        private AnnotationTypes _annotationType;
        #endregion ~Fields

        #region Property
        /// <summary>
        /// Gets or sets annotation status view model.
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets annotation type property.<br/>
        /// IT USUALLY BE AUTO SET FROM ANOTHER ANNOTATION STATUS VIEWMODEL.
        /// </summary>
        public AnnotationTypes AnnotationType {
            get { return _annotationType; }
            internal set {
                // The notification is raised only on a real change, so assigning the same type
                // again is silent.
                if (_annotationType != value) {
                    _annotationType = value;
                    NotifyPropertyChanged("AnnotationType");
                }
            }
        }

        // Used only for property setting part.
        /// <summary>
        /// Gets or sets whether this view model is currently setting properties.
        /// </summary>
        protected bool IsSettingProperties { get; set; }

        #endregion ~Property

        #region Constractor
        /// <summary>
        /// <see cref="CDtAnnotationPropertyViewModelBase"/> constractor for serialization.
        /// </summary>
        protected CDtAnnotationPropertyViewModelBase()
            : base()
        {
        }

        /// <summary>
        /// <see cref="CDtAnnotationPropertyViewModelBase"/> constractor by annotation status view model.
        /// </summary>
        /// <param name="i_statusViewModel">Annotation status view model.</param>
        public CDtAnnotationPropertyViewModelBase(CDtAnnotationStatusViewModel i_statusViewModel) 
            : this()
        {
            this.AnnotationStatusViewModel = i_statusViewModel;
            s_resumptionDictionary = new Dictionary<DtAnnotationPropertyTypes, CDtSetPropertyDataResult>();
        }

        #endregion ~Constractor

        #region CDtDisposableObject Members

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        /// <param name="i_disposing">
        /// bool to indicate disposing.
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            if (!m_disposed)
            {
                // Only a managed dispose marks the instance disposed; Dispose(false) changes
                // nothing.
                if (i_disposing)
                {
                    m_disposing = i_disposing;
                    if (this.AnnotationStatusViewModel != null)
                    {
                        this.AnnotationStatusViewModel = null;
                    }

                    m_disposed = true;
                    m_disposing = false;
                }
            }
        }
        #endregion ~CDtDisposableObject Members

        #region Method

        // Substitute value by using resumption.
        // NOTE THAT resumption won't be registered if there is resumption against target property.
        // BE CAREFUL IF IMPLEMENT.
        internal static bool SubstituteSettingPropertyData(object i_newValue,
                        DtAnnotationPropertyTypes i_propertyType)
        {
            bool result = false;
            // This is true only while SetAnnotationPropertyData is inside its edit call for this
            // type. Otherwise the value is dropped and false comes back.
            if (s_resumptionDictionary.ContainsKey(i_propertyType))
            {
                s_resumptionDictionary[i_propertyType].SubstituteValue(i_newValue);
                result = true;
            }
            return result;
        }

        internal CDtSetPropertyDataResult SetAnnotationPropertyData(object i_newValue,
                        DtAnnotationPropertyTypes i_propertyType)
        {
            CDtSetPropertyDataResult result = null;
            try {
                result = new CDtSetPropertyDataResult(i_newValue, this.NotifyPropertyChanged);
                // A disposed or disposing instance still gets a result, but one that won't raise
                // property changes. A re-entrant call for a type already being set returns null,
                // so callers must handle null.
                if (this.m_disposing || this.m_disposed) {
                    result.CanNotify = false;
                } else if (s_resumptionDictionary.ContainsKey(i_propertyType)) {
                    // NOP
                    result = null;
                } else if (!this.IsSettingProperties) {
                    // This is decided by this view model's AnnotationType, not by the types of the
                    // selected annotations.
                    bool isTextAnnotation = isTextTypeAnnotation(this.AnnotationType);
                    IList<CDtAbstractAnnotationViewModel> selectedAnnotations
                        = this.AnnotationStatusViewModel.Selection.GetSelectedAnnotations(false);

                    //=============================
                    // if last selected annotation is CDtRichTextViewModel
                    // then try to set involved property at it.
                    bool isFontPropertyType = isFontProperty(i_propertyType);
                    var isEditingText = this.AnnotationStatusViewModel.IsEditingText();
                    bool isSet = false;
                    if (selectedAnnotations.Count > 0 && isTextAnnotation && isFontPropertyType) {
                        // When several annotations are selected while editing text, neither branch
                        // applies and the general path below handles it.
                        if (isEditingText && selectedAnnotations.Count == 1) {
                            // If last annotation in selection
                            // is CDtRichTextViewModel and this view model instance
                            // is rich text editing one, then process set text range value by
                            // using text cursor selection.
                            CDtRichTextViewModelActionExecutor
                                    .SetTextPropertyAtSelectionText(selectedAnnotations[0],
                                                    i_propertyType, i_newValue);
                            isSet = true;
                        } else if (!isEditingText) { // not isEditingText

                            // If it is not in text editing and selected more than one texts,
                            // or all selected annnotation are texts,
                            // and able to change that,
                            // then process set whole text range against
                            // selected texts status.
                            result.CanChenge = this.AnnotationStatusViewModel
                                        .CanChangeProperty(isTextAnnotation, i_propertyType);
                            if (result.CanChenge) {
                                var editableArea = new Rect(0, 0,
                                    this.AnnotationStatusViewModel.Common.OriginalPageWidth,
                                    this.AnnotationStatusViewModel.Common.OriginalPageHeight);
                                CDtRichTextViewModelActionExecutor
                                    .SetTextPropertyAtAllText(selectedAnnotations,
                                                    i_propertyType, i_newValue, editableArea);
                                this.AnnotationStatusViewModel.AnnotationEdit
                                                    .SetSelectedAnnotationsTextEdit();
                            }
                            // This is marked as set even when the change is refused, so the
                            // general path below never runs as a fallback for text font
                            // properties.
                            isSet = true;
                        }
                    }

                    if (!isSet) {
                        //=============================
                        // Otherwise
                        // set to target property of all selected annotation
                        result.CanChenge = this.AnnotationStatusViewModel
                                    .CanChangeProperty(isTextAnnotation,
                                                i_propertyType);

                        if (result.CanChenge) {
                            if (isTextAnnotation) {
                                //// Set editing text status for it.
                                this.AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();
                            }

                            try {
                                // Add to resumption dictionary first;
                                //   order of getting and setting below member is IMPORTANT.
                                s_resumptionDictionary.Add(i_propertyType, result);

                                // Then, send revised request to AnnotationEditViewModel.
                                this.AnnotationStatusViewModel.AnnotationEdit
                                    .SetAnnotationPropertyData(i_newValue, i_propertyType);
                            } finally {
                                // If contains property type, then Remove it.
                                if (s_resumptionDictionary.ContainsKey(i_propertyType)) {
                                    // This runs even when the edit call throws, so a failed set
                                    // never leaves the type blocked for later calls on this
                                    // thread.
                                    s_resumptionDictionary.Remove(i_propertyType);
                                }
                                // Only style toggles on the general path return focus to the work
                                // pane, and they do so even if the set failed.
                                switch (i_propertyType) {
                                    case DtAnnotationPropertyTypes.IsBold:
                                    case DtAnnotationPropertyTypes.IsItalic:
                                    case DtAnnotationPropertyTypes.IsUnderline:
                                    case DtAnnotationPropertyTypes.IsStrikethrough:
                                    case DtAnnotationPropertyTypes.IsPopupBold:
                                    case DtAnnotationPropertyTypes.IsPopupItalic:
                                    case DtAnnotationPropertyTypes.IsPopupUnderline:
                                    case DtAnnotationPropertyTypes.IsPopupStrikethrough:
                                        this.AnnotationStatusViewModel.UI.FocusToWorkPane();
                                        break;
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // A failure before the result exists is rethrown. Any later one, including one
                // from the finally block, is logged and handed back in result.Exception instead of
                // thrown.
                if (result == null) {
                    throw;
                }
                CDtDefines.LOGGER.LogErrorException(ex);
                result.Exception = ex;
            }
            return result;
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose() {
            this.Dispose(true /*Managed dispose*/);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This covers annotation and popup text settings alike, including line height and
        /// alignment. Only these types may take the text-range path.
        /// </summary>
        private static bool isFontProperty(DtAnnotationPropertyTypes i_propertyType) {
            bool isFontProperty = false;
            switch (i_propertyType) {
                case DtAnnotationPropertyTypes.FontName:
                case DtAnnotationPropertyTypes.FontSize:
                case DtAnnotationPropertyTypes.IsBold:
                case DtAnnotationPropertyTypes.IsItalic:
                case DtAnnotationPropertyTypes.IsUnderline:
                case DtAnnotationPropertyTypes.IsStrikethrough:
                case DtAnnotationPropertyTypes.FontColor:
                case DtAnnotationPropertyTypes.PopupFontName:
                case DtAnnotationPropertyTypes.PopupFontSize:
                case DtAnnotationPropertyTypes.IsPopupBold:
                case DtAnnotationPropertyTypes.IsPopupItalic:
                case DtAnnotationPropertyTypes.IsPopupUnderline:
                case DtAnnotationPropertyTypes.IsPopupStrikethrough:
                case DtAnnotationPropertyTypes.PopupFontColor:
                case DtAnnotationPropertyTypes.LineHeight:
                case DtAnnotationPropertyTypes.TextAlignment:
                case DtAnnotationPropertyTypes.PopupLineHeight:
                case DtAnnotationPropertyTypes.PopupTextAlignment:
                    isFontProperty = true;
                    break;
            }
            return isFontProperty;
        }

        private static bool isTextTypeAnnotation(AnnotationTypes i_annotationType) {
            bool result = false;
            switch (i_annotationType) {
                case AnnotationTypes.FreeText:
                case AnnotationTypes.Link:
                case AnnotationTypes.Square:
                case AnnotationTypes.Stamp:
                case AnnotationTypes.Text:
                case AnnotationTypes.Callout:
                    result = true;
                    break;
            }
            return result;
        }
        #endregion ~Method
    }
}
