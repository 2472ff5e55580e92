/*
 * Holds a field's text formatting for data binding: font name, font size as text, foreground
 * brush, and bold, italic, underline and strike-through flags. It also tracks whether bold and
 * italic can be chosen for the current font and keeps two more flags for selected text and
 * decoration editing. Values arrive from a FlowDocument, from another instance or from a stored
 * text font setting, and GetTextFontSetting converts them back, parsing the size text into a
 * number. MergeVM combines two instances by writing backing fields directly, using empty text, a
 * null brush and false as "values differ" markers without notifying, so NotifyAllPropertyChanged
 * must follow. The FontName setter converts names to the current culture's form and refreshes the
 * two selectability flags.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    ///----------------------------------------------------------------------------
    /// <summary>
    /// The CDtFieldPropertyTextViewModel class
    /// </summary>
    ///----------------------------------------------------------------------------
    public class CDtFieldPropertyTextViewModel : CDtViewModelBase
    {
        //------------------------
        // Field
        //------------------------
        #region Field

        /// <summary>
        /// The font name
        /// </summary>
        private string _fontName;

        /// <summary>
        /// Is bold selectable
        /// </summary>
        private bool _isBoldSelectable;

        /// <summary>
        /// Is italic selectable
        /// </summary>
        private bool _isItalicSelectable;

        /// <summary>
        /// The font size
        /// </summary>
        private string _fontSize;

        /// <summary>
        /// The foreground
        /// </summary>
        private System.Windows.Media.Brush _foreground;

        /// <summary>
        /// Is bold
        /// </summary>
        private bool _isBold;

        /// <summary>
        /// Is italic
        /// </summary>
        private bool _isItalic;

        /// <summary>
        /// Is under line
        /// </summary>
        private bool _isUnderLine;

        /// <summary>
        /// Is strike through
        /// </summary>
        private bool _isStrikeThrough;

        /// <summary>
        /// Exist select text.
        /// </summary>
        private bool _ExistSelectText;

        /// <summary>
        /// Is enable for TextDecoration.
        /// </summary>
        private bool _isEditableTextDecoration;

        #endregion Field

        //------------------------
        // Property
        //------------------------
        #region Property

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the font name
        /// </summary>
        ///----------------------------------------------------------------------------
        public string FontName
        {
            get
            {
                return this._fontName;
            }

            set
            {
                // The incoming value is compared with the stored, already converted name, so
                // assigning the same unconverted name again still runs the conversion below.
                if (this._fontName != value)
                {
                    // A null assignment is ignored entirely: the stored name is unchanged and
                    // nothing is notified.
                    if (value != null)
                    {
                        // An empty name is stored and notified but skips conversion and the
                        // selectability checks, so IsBoldSelectable and IsItalicSelectable keep
                        // their previous values.
                        this._fontName = value;

                        // Expect equal.
                        if (!string.IsNullOrEmpty(this._fontName))
                        {
                            // The stored name is the current culture's form, so reading FontName
                            // can give a different string from the one assigned. This call is
                            // outside the try below, so an exception from it leaves the setter
                            // with the unconverted name already stored and no notification raised.
                            this._fontName = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetSpecifiedCultureFontName(this._fontName, System.Globalization.CultureInfo.CurrentCulture);
                        }

                        // The notification goes out before the selectability checks, so listeners
                        // may briefly see a name that is reset to empty below.
                        this.NotifyPropertyChanged("FontName");

                        // Check two font selectable.
                        // This point, have to skip when invalid font name.
                        if (!string.IsNullOrEmpty(this._fontName))
                        {
                            try
                            {
                                // Selectability is queried with the culture-invariant form,
                                // converted back from the stored current-culture name.
                                string invariantFontName =
                                    Selnevel.elroVo.Common.FontManager.CDtFontManager.GetInvariantCultureFontName(this._fontName);
                                this.IsBoldSelectable =
                                    Selnevel.elroVo.Common.FontManager.CDtFontManager.IsBoldSelectable(invariantFontName);
                                this.IsItalicSelectable =
                                    Selnevel.elroVo.Common.FontManager.CDtFontManager.IsItalicSelectable(invariantFontName);
                            }
                            catch (Selnevel.elroVo.Common.FontManager.CDtInvalidFontException)
                            {
                                //// Font setting have to fail.
                                this._fontName = string.Empty;
                                // Only CDtInvalidFontException is caught here. On failure the name
                                // becomes empty and a second notification carries that; if the
                                // failure comes from the conversion or the bold check, neither
                                // selectability flag changes.
                                this.NotifyPropertyChanged("FontName");
                            }
                        }
                    }
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is bold selectable
        /// </summary>
        ///----------------------------------------------------------------------------
        public bool IsBoldSelectable
        {
            get
            {
                return this._isBoldSelectable;
            }

            set
            {
                // Notifies only on an actual change; the FontName setter writes this flag through
                // here.
                if (this._isBoldSelectable != value)
                {
                    this._isBoldSelectable = value;
                    this.NotifyPropertyChanged("IsBoldSelectable");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is italic selectable
        /// </summary>
        ///----------------------------------------------------------------------------
        public bool IsItalicSelectable
        {
            get
            {
                return this._isItalicSelectable;
            }

            set
            {
                // Notifies only on an actual change; the FontName setter writes this flag through
                // here.
                if (this._isItalicSelectable != value)
                {
                    this._isItalicSelectable = value;
                    this.NotifyPropertyChanged("IsItalicSelectable");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the font size
        /// </summary>
        ///----------------------------------------------------------------------------
        public string FontSize
        {
            get
            {
                return this._fontSize;
            }

            set
            {
                // The size is kept as text with no parsing; text that is not a number only fails
                // later, in GetTextFontSetting.
                if (this._fontSize != value)
                {
                    this._fontSize = value;
                    this.NotifyPropertyChanged("FontSize");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the foreground
        /// </summary>
        ///----------------------------------------------------------------------------
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                if (this._foreground == null)
                {
                    return null;
                }

                // Null stays null; otherwise a clone is returned so callers cannot change the
                // stored brush.
                return this._foreground.Clone();
            }

            set
            {
                // Brushes are compared by ToString text, so a new brush of the same color raises
                // no notification; null against null counts as equal.
                string beforeFontColor = (this._foreground != null) ? this._foreground.ToString() : null;
                string afterFontColor = (value != null) ? value.ToString() : null;
                if (beforeFontColor != afterFontColor)
                {
                    // A clone is stored so later changes to the caller's brush do not reach this
                    // view model.
                    this._foreground = (value != null) ? value.Clone() : null;
                    this.NotifyPropertyChanged("Foreground");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is bold
        /// </summary>
        /// <value>Ture is bold</value>
        ///----------------------------------------------------------------------------
        public bool IsBold
        {
            get
            {
                return this._isBold;
            }

            set
            {
                if (this._isBold != value)
                {
                    this._isBold = value;
                    this.NotifyPropertyChanged("IsBold");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is italic
        /// </summary>
        /// <value>Ture is italic</value>
        ///----------------------------------------------------------------------------
        public bool IsItalic
        {
            get
            {
                return this._isItalic;
            }
            
            set
            {
                if (this._isItalic != value)
                {
                    this._isItalic = value;
                    this.NotifyPropertyChanged("IsItalic");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is under line
        /// </summary>
        /// <value>Ture is under line</value>
        ///----------------------------------------------------------------------------
        public bool IsUnderLine
        {
            get
            {
                return this._isUnderLine;
            }

            set
            {
                if (this._isUnderLine != value)
                {
                    this._isUnderLine = value;
                    this.NotifyPropertyChanged("IsUnderLine");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is strike through
        /// </summary>
        /// <value>Ture is strike through</value>
        ///----------------------------------------------------------------------------
        public bool IsStrikeThrough
        {
            get
            {
                return this._isStrikeThrough;
            }

            set
            {
                if (this._isStrikeThrough != value)
                {
                    this._isStrikeThrough = value;
                    this.NotifyPropertyChanged("IsStrikeThrough");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CDtFieldPropertyTextViewModel" /> is ExistSelectText.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [exist select text]; otherwise, <c>false</c>.
        /// </value>
        ///----------------------------------------------------------------------------
        public bool ExistSelectText
        {
            get
            {
                return this._ExistSelectText;
            }

            set
            {
                // Only SetFieldPropertyTextVMProperty copies this flag; MergeVM,
                // NotifyAllPropertyChanged and IsSameProperty leave it out.
                if (this._ExistSelectText != value)
                {
                    this._ExistSelectText = value;
                    this.NotifyPropertyChanged("ExistSelectText");
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is EnableTextDecoration.
        /// </summary>
        ///----------------------------------------------------------------------------
        public bool IsEditableTextDecoration
        {
            get
            {
                return this._isEditableTextDecoration;
            }

            set
            {
                // Like ExistSelectText, this is copied only by SetFieldPropertyTextVMProperty and
                // is not merged, compared or re-notified elsewhere.
                if (this._isEditableTextDecoration != value)
                {
                    this._isEditableTextDecoration = value;
                    this.NotifyPropertyChanged("IsEditableTextDecoration");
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
        /// Sets the font property
        /// </summary>
        /// <param name="i_document">The i document</param>
        ///----------------------------------------------------------------------------
        internal void SetFlowDocumentProperty(System.Windows.Documents.FlowDocument i_document)
        {
            // Reads the font settings of a FlowDocument. Stored extended attributes take
            // precedence over the document's own font properties. Underline and strike-through are
            // not read here and keep their previous values.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_document);
            try
            {

                // When the attribute holds a string, it becomes the font name. Any other value,
                // including null, fails the type test, so the name falls back to the document's
                // FontFamily text.
                object attribute = Editor.Variable.Common.CDtXamlExtend.ReadAttribute(
                    i_document,
                    Editor.Variable.Common.ExtendAttributes.RealFontFamilyTransfer);
                if (attribute is string)
                {
                    // This goes through the FontName setter, so the name is converted to the
                    // current culture's form and selectability is refreshed.
                    this.FontName = (string)attribute;
                }
                else
                {
                    this.FontName = i_document.FontFamily.ToString();
                }

                //// If missing setting attributes, will be selected on editor ViewModel.
                this.FontSize = i_document.FontSize.ToString(System.Globalization.CultureInfo.CurrentCulture);
                // The Foreground setter stores a clone, so later changes to the document's brush
                // do not reach this view model.
                this.Foreground = i_document.Foreground;

                attribute = Editor.Variable.Common.CDtXamlExtend.ReadAttribute(
                    i_document,
                    Editor.Variable.Common.ExtendAttributes.IsBold);
                // A stored bool wins. Otherwise bold means the document's weight equals the bold
                // weight CDtFontUtility gives for this font. That call uses the already converted
                // FontName, so the name has to be set first.
                if (attribute is bool)
                {
                    this.IsBold = (bool)attribute;
                }
                else
                {
                    //// Comparison with for specified font that supporting bold or not.
                    this.IsBold = (i_document.FontWeight == Editor.Variable.Common.CDtFontUtility.GetBoldWeight(i_document.FontFamily, this.FontName));
                }

                attribute = Editor.Variable.Common.CDtXamlExtend.ReadAttribute(
                    i_document,
                    Editor.Variable.Common.ExtendAttributes.IsItalic);
                if (attribute is bool)
                {
                    this.IsItalic = (bool)attribute;
                }
                else
                {
                    // Italic follows the same rule as bold: the document's style is compared with
                    // the italic style reported for the converted font name.
                    this.IsItalic = (i_document.FontStyle == Editor.Variable.Common.CDtFontUtility.GetItalicStyle(i_document.FontFamily, this.FontName));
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
        /// Sets the field property text vm property
        /// </summary>
        /// <param name="i_vm">The i vm</param>
        ///----------------------------------------------------------------------------
        internal void SetFieldPropertyTextVMProperty(CDtFieldPropertyTextViewModel i_vm)
        {
            // Copies every formatting value and both flags from i_vm through the setters, so each
            // real change notifies. The selectability flags are not copied; the FontName setter
            // recomputes them when the name changes and is not empty.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_vm);
            try
            {
                ////////////////////////////////////////////////////////////////////
                // Setting Property
                ////////////////////////////////////////////////////////////////////
                this.FontName = i_vm.FontName;
                this.FontSize = i_vm.FontSize;
                this.Foreground = i_vm.Foreground;
                // Bold and italic are copied as they are, even when the new font reports them as
                // not selectable.
                this.IsBold = i_vm.IsBold;
                this.IsItalic = i_vm.IsItalic;
                this.IsUnderLine = i_vm.IsUnderLine;
                this.IsStrikeThrough = i_vm.IsStrikeThrough;
                this.ExistSelectText = i_vm.ExistSelectText;
                this.IsEditableTextDecoration = i_vm.IsEditableTextDecoration;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Sets the text font setting
        /// </summary>
        /// <param name="i_textSetting">The i text setting</param>
        ///----------------------------------------------------------------------------
        internal void SetTextFontSetting(DocumentModel.PDFModel.Variable.CDtTextFontSetting i_textSetting)
        {
            // Loads from a stored text font setting, the reverse of GetTextFontSetting. The size
            // is formatted with the current culture, an empty foreground string means no brush,
            // and the two editing flags and selectability are left as they are apart from
            // FontName's own update.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_textSetting);
            try
            {
                System.Windows.Media.BrushConverter brushConverter =
                    new System.Windows.Media.BrushConverter();

                this.FontName = i_textSetting.FontName;
                this.FontSize = i_textSetting.FontSize.ToString(System.Globalization.CultureInfo.CurrentCulture);
                if (string.IsNullOrEmpty(i_textSetting.Foreground))
                {
                    this.Foreground = null;
                }
                else
                {
                    // Text that BrushConverter cannot parse throws; the finally block still logs
                    // the method's end.
                    this.Foreground = (System.Windows.Media.Brush)brushConverter.ConvertFromString(i_textSetting.Foreground);
                }
                this.IsBold = i_textSetting.IsBold;
                this.IsItalic = i_textSetting.IsItaric;
                this.IsUnderLine = i_textSetting.IsUnderLine;
                this.IsStrikeThrough = i_textSetting.IsStrikeThrough;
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
        internal void MergeVM(CDtFieldPropertyTextViewModel i_vm)
        {
            // Combines i_vm into this instance value by value: matching values stay, differing
            // ones become empty text, a null brush or false. Fields are written directly, so
            // FontName conversion, selectability updates and notifications are all skipped;
            // NotifyAllPropertyChanged is needed afterwards. Selectability and the two editing
            // flags are not merged.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_vm);
            try
            {
                ////////////////////////////////////////////////////////////////////
                // FontName
                ////////////////////////////////////////////////////////////////////
                if (this._fontName != i_vm._fontName)
                {
                    this._fontName = string.Empty;
                }

                ////////////////////////////////////////////////////////////////////
                // FontSize
                ////////////////////////////////////////////////////////////////////
                if (this._fontSize != i_vm._fontSize)
                {
                    this._fontSize = string.Empty;
                }

                ////////////////////////////////////////////////////////////////////
                // Foreground
                ////////////////////////////////////////////////////////////////////
                if (i_vm._foreground == null)
                {
                    this._foreground = null;
                }
                else
                {
                    if (this._foreground == null)
                    {
                        this._foreground = null;
                    }
                    else
                    {
                        if (this._foreground.ToString() != i_vm._foreground.ToString())
                        {
                            this._foreground = null;
                        }
                    }
                }

                ////////////////////////////////////////////////////////////////////
                // IsBold
                ////////////////////////////////////////////////////////////////////
                if (this._isBold != i_vm._isBold)
                {
                    this._isBold = false;
                }

                ////////////////////////////////////////////////////////////////////
                // IsItalic
                ////////////////////////////////////////////////////////////////////
                if (this._isItalic != i_vm._isItalic)
                {
                    this._isItalic = false;
                }

                ////////////////////////////////////////////////////////////////////
                // IsUnderLine
                ////////////////////////////////////////////////////////////////////
                if (this._isUnderLine != i_vm._isUnderLine)
                {
                    this._isUnderLine = false;
                }

                ////////////////////////////////////////////////////////////////////
                // IsStrikeThrough
                ////////////////////////////////////////////////////////////////////
                if (this._isStrikeThrough != i_vm._isStrikeThrough)
                {
                    this._isStrikeThrough = false;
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
            // Raises notifications for the seven merged formatting properties so bindings refresh
            // after MergeVM. The selectability and editing flags are not included; MergeVM never
            // changes them, and their setters notify on their own.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            try
            {
                this.NotifyPropertyChanged("FontName");
                this.NotifyPropertyChanged("FontSize");
                this.NotifyPropertyChanged("Foreground");
                this.NotifyPropertyChanged("IsBold");
                this.NotifyPropertyChanged("IsItalic");
                this.NotifyPropertyChanged("IsUnderLine");
                this.NotifyPropertyChanged("IsStrikeThrough");
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets the text font setting
        /// </summary>
        /// <returns>DocumentModel.PDFModel.Variable.CDtTextFontSetting</returns>
        ///----------------------------------------------------------------------------
        public DocumentModel.PDFModel.Variable.CDtTextFontSetting GetTextFontSetting()
        {
            // Builds a stored text font setting from the backing fields; a null foreground becomes
            // an empty string, which SetTextFontSetting reads back as null.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            DocumentModel.PDFModel.Variable.CDtTextFontSetting textSetting = null;
            try
            {
                string foreground = null;
                if (this._foreground == null)
                {
                    foreground = string.Empty;
                }
                else
                {
                    foreground = this._foreground.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                textSetting = new DocumentModel.PDFModel.Variable.CDtTextFontSetting(
                    this._fontName,
                    System.Convert.ToDouble(this._fontSize, System.Globalization.CultureInfo.CurrentCulture),
                    foreground,
                    this._isBold,
                    this._isItalic,
                    this._isUnderLine,
                    this._isStrikeThrough);

                return textSetting;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name,
                    "Return = {0} : Result1 = {1}",
                    textSetting);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Determines whether [is same property] [the specified i property]
        /// </summary>
        /// <param name="i_property">The i property</param>
        /// <returns>bool</returns>
        ///----------------------------------------------------------------------------
        internal bool IsSameProperty(CDtFieldPropertyTextViewModel i_property)
        {
            // A null argument gives false. Otherwise font name, size, foreground text and the four
            // style flags are compared. Names and sizes are compared as stored text; selectability
            // and the two editing flags are ignored.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_property);
            bool result = false;
            try
            {
                if (i_property == null)
                {
                    return result;
                }

                string myFont = (this._foreground != null) ? this._foreground.ToString() : null;
                // The other side's brush is read through the getter, which returns a clone; the
                // clone's text is identical, so the comparison holds.
                string theirFont = (i_property.Foreground != null) ? i_property.Foreground.ToString() : null;
                if ((this._fontName == i_property.FontName) &&
                    (this._fontSize == i_property.FontSize) &&
                    (myFont == theirFont) &&
                    (this._isBold == i_property.IsBold) &&
                    (this._isItalic == i_property.IsItalic) &&
                    (this._isStrikeThrough == i_property.IsStrikeThrough) &&
                    (this._isUnderLine == i_property.IsUnderLine))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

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
        /// Initializes a new instance of the <see cref="CDtFieldPropertyTextViewModel" /> class.
        /// </summary>
        ///----------------------------------------------------------------------------
        public CDtFieldPropertyTextViewModel() :
            base()
        {
            // Starts with empty name and size, no foreground and all style flags off. Bold and
            // italic count as selectable until a font name says otherwise. Fields are set
            // directly, so no notifications are raised and no font lookup runs.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            try
            {
                this._fontName = string.Empty;
                this._fontSize = string.Empty;
                this._foreground = null;
                this._isBold = false;
                this._isItalic = false;
                this._isStrikeThrough = false;
                this._isUnderLine = false;
                this._isBoldSelectable = true;
                this._isItalicSelectable = true;
                this._isEditableTextDecoration = false;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        #endregion Constructor
    }
}
