using System.Windows;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    ///----------------------------------------------------------------------------
    /// <summary>
    /// The CDtFieldPropertyArrangementViewModel class: a text field's arrangement (paragraph
    /// alignment, line height and whether empty DB fields are closed up), the part of the field
    /// property that maps to the library's CDtTextPositionSetting.
    /// </summary>
    ///----------------------------------------------------------------------------
    public class CDtFieldPropertyArrangementViewModel : CDtViewModelBase
    {
        //------------------------
        // Field
        //------------------------
        #region Field

        /// <summary>
        /// The text horizontal alignment
        /// </summary>
        private TextAlignment _textHorizontalAlignment;

        /// <summary>
        /// Is alignment mixed (the selected paragraphs or fields differ)
        /// </summary>
        private bool _isAlignmentMixed;

        /// <summary>
        /// The line height (NaN while the selected paragraphs or fields differ)
        /// </summary>
        private double _lineHeight;

        /// <summary>
        /// Is kerning empty DB field
        /// </summary>
        private bool _isKerningEmptyDBField;

        #endregion Field

        //------------------------
        // Property
        //------------------------
        #region Property

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the text horizontal alignment
        /// </summary>
        ///----------------------------------------------------------------------------
        public TextAlignment TextHorizontalAlignment
        {
            get
            {
                return this._textHorizontalAlignment;
            }

            set
            {
                if (this._textHorizontalAlignment != value)
                {
                    this._textHorizontalAlignment = value;
                    this.NotifyPropertyChanged("TextHorizontalAlignment");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether the alignment is mixed
        /// </summary>
        ///----------------------------------------------------------------------------
        public bool IsAlignmentMixed
        {
            get
            {
                return this._isAlignmentMixed;
            }

            set
            {
                if (this._isAlignmentMixed != value)
                {
                    this._isAlignmentMixed = value;
                    this.NotifyPropertyChanged("IsAlignmentMixed");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the line height
        /// </summary>
        ///----------------------------------------------------------------------------
        public double LineHeight
        {
            get
            {
                return this._lineHeight;
            }

            set
            {
                // NaN never equals itself, so NaN to NaN is checked on its own to avoid a second
                // notification.
                if (this._lineHeight != value && !(double.IsNaN(this._lineHeight) && double.IsNaN(value)))
                {
                    this._lineHeight = value;
                    this.NotifyPropertyChanged("LineHeight");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether empty DB fields are closed up
        /// </summary>
        ///----------------------------------------------------------------------------
        public bool IsKerningEmptyDBField
        {
            get
            {
                return this._isKerningEmptyDBField;
            }

            set
            {
                if (this._isKerningEmptyDBField != value)
                {
                    this._isKerningEmptyDBField = value;
                    this.NotifyPropertyChanged("IsKerningEmptyDBField");
                }
            }
        }

        #endregion Property

        //------------------------
        // Method
        //------------------------
        #region Method

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Sets the arrangement from the document's own values
        /// </summary>
        /// <param name="i_document">The i document</param>
        ///----------------------------------------------------------------------------
        internal void SetFlowDocumentProperty(System.Windows.Documents.FlowDocument i_document)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_document);
            try
            {
                this.TextHorizontalAlignment = i_document.TextAlignment;
                this.IsAlignmentMixed = false;
                this.LineHeight = i_document.LineHeight;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Sets the field property arrangement vm property
        /// </summary>
        /// <param name="i_vm">The i vm</param>
        ///----------------------------------------------------------------------------
        internal void SetFieldPropertyArrangementVMProperty(CDtFieldPropertyArrangementViewModel i_vm)
        {
            // Copies through the setters, so each property notifies only on a change.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_vm);
            try
            {
                this.TextHorizontalAlignment = i_vm.TextHorizontalAlignment;
                this.IsAlignmentMixed = i_vm.IsAlignmentMixed;
                this.LineHeight = i_vm.LineHeight;
                this.IsKerningEmptyDBField = i_vm.IsKerningEmptyDBField;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Sets the text position setting
        /// </summary>
        /// <param name="i_textPositionSetting">The i text position setting</param>
        ///----------------------------------------------------------------------------
        internal void SetTextPositionSetting(CDtTextPositionSetting i_textPositionSetting)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_textPositionSetting);
            try
            {
                this.TextHorizontalAlignment = i_textPositionSetting.TextAlignment;
                this.IsAlignmentMixed = false;
                this.LineHeight = i_textPositionSetting.LineHeight;
                this.IsKerningEmptyDBField = i_textPositionSetting.IsKerningEmptyDBField;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Merges the vm
        /// </summary>
        /// <param name="i_vm">The i vm</param>
        ///----------------------------------------------------------------------------
        internal void MergeVM(CDtFieldPropertyArrangementViewModel i_vm)
        {
            // Folds one more selected field into this instance without raising notifications, so
            // NotifyAllPropertyChanged has to follow. A differing alignment sets the mixed flag, a
            // differing line height becomes NaN and a differing close-up flag becomes false.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_vm);
            try
            {
                if (this._textHorizontalAlignment != i_vm._textHorizontalAlignment || i_vm._isAlignmentMixed)
                {
                    this._isAlignmentMixed = true;
                }

                if (this._lineHeight != i_vm._lineHeight)
                {
                    this._lineHeight = double.NaN;
                }

                if (this._isKerningEmptyDBField != i_vm._isKerningEmptyDBField)
                {
                    this._isKerningEmptyDBField = false;
                }
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Notifies the all property changed
        /// </summary>
        ///----------------------------------------------------------------------------
        internal void NotifyAllPropertyChanged()
        {
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            try
            {
                this.NotifyPropertyChanged("TextHorizontalAlignment");
                this.NotifyPropertyChanged("IsAlignmentMixed");
                this.NotifyPropertyChanged("LineHeight");
                this.NotifyPropertyChanged("IsKerningEmptyDBField");
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets the text position setting
        /// </summary>
        /// <returns>CDtTextPositionSetting</returns>
        ///----------------------------------------------------------------------------
        public CDtTextPositionSetting GetTextPositionSetting()
        {
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            CDtTextPositionSetting setting = null;
            try
            {
                setting = new CDtTextPositionSetting(this._textHorizontalAlignment, this._lineHeight, this._isKerningEmptyDBField);
                return setting;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name,
                    "Return = {0}",
                    setting);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Determines whether [is same property] [the specified i property]
        /// </summary>
        /// <param name="i_property">The i property</param>
        /// <returns>bool</returns>
        ///----------------------------------------------------------------------------
        internal bool IsSameProperty(CDtFieldPropertyArrangementViewModel i_property)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_property);
            bool result = false;
            try
            {
                // A null argument never matches.
                if (i_property == null)
                {
                    return result;
                }

                // Line heights are equal when both are the same number or both are NaN (mixed).
                bool sameLineHeight = (this._lineHeight == i_property.LineHeight) ||
                                      (double.IsNaN(this._lineHeight) && double.IsNaN(i_property.LineHeight));
                result = (this._textHorizontalAlignment == i_property.TextHorizontalAlignment) &&
                         (this._isAlignmentMixed == i_property.IsAlignmentMixed) &&
                         sameLineHeight &&
                         (this._isKerningEmptyDBField == i_property.IsKerningEmptyDBField);

                return result;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name,
                    "Return = {0}",
                    result);
            }
        }

        #endregion Method

        //------------------------
        // Constructor
        //------------------------
        #region Constructor

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFieldPropertyArrangementViewModel" /> class.
        /// </summary>
        ///----------------------------------------------------------------------------
        public CDtFieldPropertyArrangementViewModel() :
            base()
        {
            // Left aligned with no line height of its own (NaN, which the text utilities skip)
            // until a field's or the default arrangement is set.
            this._textHorizontalAlignment = TextAlignment.Left;
            this._isAlignmentMixed = false;
            this._lineHeight = double.NaN;
            this._isKerningEmptyDBField = false;
        }

        #endregion Constructor
    }
}
