/*
 * Holds a field's line and fill decoration for data binding: line color, line style, line
 * thickness, background brush and opacity, each raising a named change notification. Values come
 * in from another instance or from a stored decoration setting and go back out through
 * GetFieldDecorationSetting, which turns brushes into strings and the line style into a dash
 * pattern. MergeVM folds a second instance into this one by writing backing fields directly. Its
 * "values differ" markers are a null brush, the MultipleValues style, NaN thickness, -1 kept
 * thickness and IsOpacityMixed, and they raise no notifications, so NotifyAllPropertyChanged must
 * follow. The LineStyle and LineThickness setters are coupled: style None forces a black color and
 * zero thickness, and any non-zero thickness is refused while the style is None.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    ///----------------------------------------------------------------------------
    /// <summary>
    /// The CDtFieldPropertyDecorationViewModel class
    /// </summary>
    ///----------------------------------------------------------------------------
    public class CDtFieldPropertyDecorationViewModel : CDtViewModelBase
    {
        //------------------------
        // Constant
        //------------------------
        #region Constant

        /// <summary>The field property decoration</summary>
        internal const string NOTIFY_FIELD_PROPERTY_DECORATION = "FieldPropertyDecoration";

        /// <summary>The line style</summary>
        internal const string NOTIFY_LINE_STYLE = "LineStyle";

        /// <summary>The line thickness</summary>
        internal const string NOTIFY_LINE_THICKNESS = "LineThickness";

        /// <summary>The line color</summary>
        internal const string NOTIFY_LINE_COLOR = "LineColor";

        /// <summary>The background</summary>
        internal const string NOTIFY_FIELD_BACKGROUND = "Background";

        /// <summary>The opacity</summary>
        internal const string NOTIFY_FIELD_OPACITY = "AllOpacity";

        /// <summary>The decide line thickness</summary>
        internal const string NOTIFY_DECIDE_LINE_THICKNESS = "DecideLineThickness";

        #endregion Constant

        //------------------------
        // Field
        //------------------------
        #region Field

        /// <summary>The line thickness kept for line styles other than None</summary>
        private double m_exceptNoneLineThickness;

        /// <summary>The line color</summary>
        private System.Windows.Media.Brush _lineColor;

        /// <summary>The line style</summary>
        private Editor.Variable.Common.DtLineTypes _lineStyle;

        /// <summary>The line thickness</summary>
        private double _lineThickness;

        /// <summary>The background</summary>
        private System.Windows.Media.Brush _background;

        /// <summary>The opacity</summary>
        private double _allOpacity;

        /// <summary>Whether the opacity is mixed</summary>
        private bool _isOpacityMixed;

        #endregion Field

        //------------------------
        // Property
        //------------------------
        #region Property

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the line color
        /// </summary>
        ///----------------------------------------------------------------------------
        public System.Windows.Media.Brush LineColor
        {
            get
            {
                // Null stays null; otherwise a clone is returned, so changes a caller makes to the
                // returned brush never reach the stored one.
                if (this._lineColor == null)
                {
                    return null;
                }

                return this._lineColor.Clone();
            }

            set
            {
                // Brushes are compared by their ToString text, not by reference, so assigning a
                // new brush of the same color raises no notification; null against null gives two
                // null strings and also counts as equal.
                string beforeLineColor = (this._lineColor != null) ? this._lineColor.ToString() : null;
                string afterLineColor = (value != null) ? value.ToString() : null;
                if (beforeLineColor != afterLineColor)
                {
                    // A clone is stored so later changes to the caller's brush do not alter this
                    // view model.
                    this._lineColor = (value != null) ? value.Clone() : null;
                    this.NotifyPropertyChanged(NOTIFY_LINE_COLOR);
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the line style
        /// </summary>
        ///----------------------------------------------------------------------------
        public Editor.Variable.Common.DtLineTypes LineStyle
        {
            get
            {
                return this._lineStyle;
            }

            set
            {
                // Assigning the current style is a no-op, so none of the color and thickness side
                // effects below run.
                if (this._lineStyle != value)
                {
                    // The previous style is kept because the thickness restore below depends on
                    // what the style was before.
                    Editor.Variable.Common.DtLineTypes beforeLineStyle = this._lineStyle;
                    this._lineStyle = value;
                    // The style notification goes out before the LineColor and LineThickness
                    // notifications that the branches below may trigger.
                    this.NotifyPropertyChanged(NOTIFY_LINE_STYLE);

                    ////////////////////////////////////////////////////////////////////
                    // None
                    ////////////////////////////////////////////////////////////////////
                    if (this._lineStyle == Editor.Variable.Common.DtLineTypes.None)
                    {
                        // This goes through the LineColor setter, so a notification is raised only
                        // when the current color text differs from black.
                        this.LineColor = System.Windows.Media.Brushes.Black;

                        // The LineThickness setter accepts 0 even while the style is None, because
                        // its guard lets a value of 0 through.
                        if (this._lineThickness != 0)
                        {
                            this.LineThickness = 0;
                        }
                    }
                    ////////////////////////////////////////////////////////////////////
                    // Except None
                    ////////////////////////////////////////////////////////////////////
                    else
                    {
                        // Leaving None gives a thickness of 1. This works only because _lineStyle
                        // was already updated above; otherwise the thickness guard would still see
                        // None and reject the 1.
                        if (beforeLineStyle == Editor.Variable.Common.DtLineTypes.None)
                        {
                            this.LineThickness = 1;
                        }
                        else if (beforeLineStyle == Editor.Variable.Common.DtLineTypes.MultipleValues && this.m_exceptNoneLineThickness == 1)
                        {
                            this.LineThickness = 1;
                        }
                    } 
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the line thickness
        /// </summary>
        ///----------------------------------------------------------------------------
        public double LineThickness
        {
            get
            {
                return this._lineThickness;
            }

            set
            {
                // NaN never equals itself, so assigning NaN while the thickness is already NaN
                // still passes this check and notifies again when the style allows it.
                if (this._lineThickness != value)
                {
                    // While the style is None only 0 is stored. For example, with style None,
                    // assigning 2 leaves the thickness at 0 and raises no notification.
                    if ((this._lineStyle != Editor.Variable.Common.DtLineTypes.None) || (value == 0))
                    {
                        this._lineThickness = value;
                        this.NotifyPropertyChanged(NOTIFY_LINE_THICKNESS);
                    }
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the background
        /// </summary>
        ///----------------------------------------------------------------------------
        public System.Windows.Media.Brush Background
        {
            get 
            {
                // Same copy-on-read rule as LineColor: null stays null, otherwise a clone is
                // returned.
                if (this._background == null)
                {
                    return null;
                }
                
                return this._background.Clone();
            }

            set
            {
                // Compared by ToString text like LineColor, so an equal-looking brush raises no
                // notification and a clone of the incoming brush is stored.
                string beforeBackground = (this._background != null) ? this._background.ToString() : null;
                string afterBackground = (value != null) ? value.ToString() : null;
                if (beforeBackground != afterBackground)
                {
                    this._background = (value != null) ? value.Clone() : null;
                    this.NotifyPropertyChanged(NOTIFY_FIELD_BACKGROUND);
                }
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the all opacity
        /// </summary>
        ///----------------------------------------------------------------------------
        public double AllOpacity
        {
            get
            {
                return this._allOpacity;
            }

            set
            {
                // There is no equality check, so every assignment notifies, even with the same
                // value; IsOpacityMixed is not cleared here.
                this._allOpacity = value;
                this.NotifyPropertyChanged(NOTIFY_FIELD_OPACITY);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is opacity mixed
        /// </summary>
        ///----------------------------------------------------------------------------
        public bool IsOpacityMixed
        {
            get
            {
                return this._isOpacityMixed;
            }

            set
            {
                // This notifies on every assignment and uses the literal name, because no constant
                // exists for this property.
                this._isOpacityMixed = value;
                this.NotifyPropertyChanged("IsOpacityMixed");
            }
        }

        #endregion Property

        //------------------------
        // Method
        //------------------------
        #region Method

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Sets the field property decoration vm property
        /// </summary>
        /// <param name="i_vm">The i vm</param>
        ///----------------------------------------------------------------------------
        internal void SetFieldPropertyDecorationVMProperty(CDtFieldPropertyDecorationViewModel i_vm)
        {
            // Copies i_vm's line color, style, thickness, background and opacity through the
            // property setters, so each change notifies and the style/thickness coupling applies.
            // IsOpacityMixed is not copied.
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
                this.LineColor = i_vm.LineColor;
                // Order matters. Color is set first, so a None style then overrides it with black;
                // style is set before thickness, so the thickness guard sees the new style. For
                // example, if this instance is None and i_vm has a non-None style with thickness
                // 3, the style change sets 1 and then 3 is accepted.
                this.LineStyle = i_vm.LineStyle;
                this.LineThickness = i_vm.LineThickness;
                this.Background = i_vm.Background;
                // Afterwards, the kept thickness is copied from i_vm's thickness as it stands,
                // even when that value is NaN from an earlier merge.
                this.AllOpacity = i_vm.AllOpacity;

                // None以外だとき保持
                this.m_exceptNoneLineThickness = i_vm.LineThickness;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Sets the field decoration setting
        /// </summary>
        /// <param name="i_decorationSetting">The i decoration setting</param>
        ///----------------------------------------------------------------------------
        internal void SetFieldDecorationSetting(VariableLib.Field.CDtFieldDecorationSetting i_decorationSetting)
        {
            // Loads this view model from a stored decoration setting, the reverse of
            // GetFieldDecorationSetting. Color and background strings are parsed by
            // BrushConverter, an empty string means no brush, the dash collection is mapped back
            // to a line style, and LinePoint becomes both the thickness and the kept thickness.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_decorationSetting);
            try
            {
                System.Windows.Media.BrushConverter brushConverter =
                    new System.Windows.Media.BrushConverter();

                ////////////////////////////////////////////////////////////////////
                // Setting Property
                ////////////////////////////////////////////////////////////////////
                if (string.IsNullOrEmpty(i_decorationSetting.LineColor))
                {
                    this.LineColor = null;
                }
                else
                {
                    // An empty string produces a null brush, matching how
                    // GetFieldDecorationSetting writes one. Text that BrushConverter cannot parse
                    // throws, and the exception leaves this method after the finally block logs
                    // its end.
                    this.LineColor = (System.Windows.Media.Brush)brushConverter.ConvertFromString(i_decorationSetting.LineColor);
                }
                // The style is set before the thickness so that LinePoint is judged against the
                // loaded style rather than the previous one.
                this.LineStyle = Editor.Variable.Common.CDtDrawPattern.GetLineType(new System.Windows.Media.DoubleCollection(i_decorationSetting.LineStyleCollection));
                this.LineThickness = i_decorationSetting.LinePoint;
                if (string.IsNullOrEmpty(i_decorationSetting.Background))
                {
                    this.Background = null;
                }
                else
                {
                    this.Background = (System.Windows.Media.Brush)brushConverter.ConvertFromString(i_decorationSetting.Background);
                }
                this.AllOpacity = i_decorationSetting.Opacity;
                // The kept thickness takes LinePoint unfiltered. With a None style and LinePoint
                // 2, LineThickness stays 0 while the kept value becomes 2.
                this.m_exceptNoneLineThickness = i_decorationSetting.LinePoint;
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
        internal void MergeVM(CDtFieldPropertyDecorationViewModel i_vm)
        {
            // Combines i_vm into this instance value by value. A value that agrees on both sides
            // is kept; one that differs becomes a marker. Backing fields are written directly, so
            // setters, their side effects and notifications are all skipped, and
            // NotifyAllPropertyChanged is needed afterwards.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name,
                "Argument1 = {0}",
                i_vm);
            try
            {
                // Opacity
                if (this._allOpacity != i_vm._allOpacity)
                {
                    this._isOpacityMixed = true;
                }

                ////////////////////////////////////////////////////////////////////
                // Background
                ////////////////////////////////////////////////////////////////////
                if (i_vm._background == null)
                {
                    this._background = null;
                }
                else
                {
                    if (this._background == null)
                    {
                        this._background = null;
                    }
                    else
                    {
                        if (this._background.ToString() != i_vm._background.ToString())
                        {
                            this._background = null;
                        }
                    }
                }

                ////////////////////////////////////////////////////////////////////
                // LineStyle
                ////////////////////////////////////////////////////////////////////
                Editor.Variable.Common.DtLineTypes lineStyle = this.LineStyle;
                // Any difference, including None against a visible style, becomes MultipleValues.
                // A MultipleValues result then stays that way unless a later i_vm is also
                // MultipleValues.
                if (this._lineStyle != i_vm._lineStyle)
                {
                    this._lineStyle = Editor.Variable.Common.DtLineTypes.MultipleValues;
                }
                
                ////////////////////////////////////////////////////////////////////
                // LineColor
                ////////////////////////////////////////////////////////////////////
                if (i_vm._lineColor == null)
                {
                    this._lineColor = null;
                }
                else
                {
                    if (this._lineColor == null)
                    {
                        this._lineColor = null;
                    }
                    else
                    {
                        if (this._lineColor.ToString() != i_vm._lineColor.ToString())
                        {
                            this._lineColor = null;
                        }
                    }
                }

                ////////////////////////////////////////////////////////////////////
                // LineThickness
                ////////////////////////////////////////////////////////////////////
                if (this._lineThickness != i_vm._lineThickness)
                {
                    // NaN marks a thickness that differs. Because NaN compares unequal to
                    // everything, later merges always keep NaN.
                    this._lineThickness = double.NaN;
                }

                ////////////////////////////////////////////////////////////////////
                // m_exceptNoneLineThickness
                ////////////////////////////////////////////////////////////////////
                if (i_vm.LineStyle != Editor.Variable.Common.DtLineTypes.None)
                {
                    // The first visible thickness is adopted when this instance started as None
                    // with nothing kept. For example, this None with kept 0, merged with i_vm at
                    // thickness 2, keeps 2.
                    if ((lineStyle == Editor.Variable.Common.DtLineTypes.None) &&
                        (this.m_exceptNoneLineThickness == 0))
                    {
                        this.m_exceptNoneLineThickness = i_vm.LineThickness;
                    }
                    else if ((this.m_exceptNoneLineThickness != i_vm.LineThickness) &&
                             (this.m_exceptNoneLineThickness != -1))
                    {
                        this.m_exceptNoneLineThickness = -1;
                    }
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
            // Raises change notifications for every bound decoration property, including
            // IsOpacityMixed, using the same names as the setters. This refreshes bindings after
            // MergeVM writes fields without notifying.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            try
            {
                this.NotifyPropertyChanged(NOTIFY_LINE_COLOR);
                this.NotifyPropertyChanged(NOTIFY_LINE_STYLE);
                this.NotifyPropertyChanged(NOTIFY_LINE_THICKNESS);
                this.NotifyPropertyChanged(NOTIFY_FIELD_BACKGROUND);
                this.NotifyPropertyChanged(NOTIFY_FIELD_OPACITY);
                this.NotifyPropertyChanged("IsOpacityMixed");
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Gets the field decoration setting
        /// </summary>
        /// <returns>VariableLib.Field.CDtFieldDecorationSetting</returns>
        ///----------------------------------------------------------------------------
        public VariableLib.Field.CDtFieldDecorationSetting GetFieldDecorationSetting()
        {
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            VariableLib.Field.CDtFieldDecorationSetting decorationSetting = null;
            try
            {
                //////////////////////////////
                // Line Style
                //////////////////////////////
                System.Collections.ObjectModel.Collection<double> lineStyle = new System.Collections.ObjectModel.Collection<double>();
                // The style is turned into its dash pattern and copied value by value into a plain
                // collection; if GetLinePatternPt returns null, the collection stays empty.
                System.Windows.Media.DoubleCollection pattern = Editor.Variable.Common.CDtDrawPattern.GetLinePatternPt(this._lineStyle);
                if (pattern != null)
                {
                    for (int i = 0; i < pattern.Count; i++)
                    {
                        lineStyle.Add(pattern[i]);
                    }
                }

                //////////////////////////////
                // Line Color
                //////////////////////////////
                string lineColor = null;
                if (this._lineColor == null)
                {
                    // A null brush is written as an empty string, which SetFieldDecorationSetting
                    // reads back as null.
                    lineColor = string.Empty;
                }
                else
                {
                    // The brush text is what BrushConverter parses on the way back in
                    // SetFieldDecorationSetting.
                    lineColor = this._lineColor.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                //////////////////////////////
                // Background
                //////////////////////////////
                string background = null;
                if (this._background == null)
                {
                    background = string.Empty;
                }
                else
                {
                    background = this._background.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                //////////////////////////////
                // Create
                //////////////////////////////
                decorationSetting = new VariableLib.Field.CDtFieldDecorationSetting(
                        lineStyle,
                        this.LineThickness,
                        lineColor,
                        background,
                        this.AllOpacity);

                // The thickness passed in is the stored value, which may be NaN after a merge. The
                // finally block logs the created setting before the value is returned.
                return decorationSetting;
            }
            finally
            {
                Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    method.DeclaringType.Name + "." + method.Name,
                    "Return = {0}",
                    decorationSetting);
            }
        }

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Determines whether [is same property] [the specified i property]
        /// </summary>
        /// <param name="i_property">The i property</param>
        /// <returns>bool</returns>
        ///----------------------------------------------------------------------------
        internal bool IsSameProperty(CDtFieldPropertyDecorationViewModel i_property)
        {
            // A null argument gives false. Otherwise color, style, thickness, background and
            // opacity are compared, brushes by their text; IsOpacityMixed is not compared. NaN
            // thickness never equals itself, so two merged instances with differing thicknesses
            // never count as the same.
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

                string myColor = (this._lineColor != null) ? this._lineColor.ToString() : null;
                // The other side is read through the getters, which clone the brush; the clone has
                // the same text, so the comparison is unaffected.
                string theirColor = (i_property.LineColor != null) ? i_property.LineColor.ToString() : null;
                string myBG = (this._background != null) ? this._background.ToString() : null;
                string theirBG = (i_property.Background != null) ? i_property.Background.ToString() : null;
                if ((myColor == theirColor) &&
                    (this._lineStyle == i_property.LineStyle) &&
                    (this._lineThickness == i_property.LineThickness) &&
                    (myBG == theirBG) &&
                    (this._allOpacity == i_property.AllOpacity))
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
        /// Initializes a new instance of the <see cref="CDtFieldPropertyDecorationViewModel" /> class.
        /// </summary>
        ///----------------------------------------------------------------------------
        public CDtFieldPropertyDecorationViewModel() :
            base()
        {
            // Starts with a black line, style None, thickness 0, a transparent background, full
            // opacity and kept thickness 0. This matches the rule that None means zero thickness.
            // Fields are set directly, so no notifications are raised.
            System.Reflection.MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();
            Editor.Variable.VariableEditor.Common.CDtVariableEditorDefines.Logger.LogFunctionStart(
                method.DeclaringType.Name + "." + method.Name);
            try
            {
                // The shared Brushes.Black instance is stored without cloning; the getters hand
                // out clones, so callers never receive it directly.
                this._lineColor = System.Windows.Media.Brushes.Black;
                this._lineStyle = Editor.Variable.Common.DtLineTypes.None;
                this._lineThickness = 0d;
                this._background = System.Windows.Media.Brushes.Transparent;
                this._allOpacity = 1d;

                // None以外だとき保持
                this.m_exceptNoneLineThickness = 0d;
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
