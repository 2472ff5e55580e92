using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// Document font property changed event arguments class.
    /// </summary>
    public class CDtRichTextFontPropertyChangedEventArgs : EventArgs
    {
        #region Property
        /// <summary>
        /// Changed font property name
        /// </summary>
        public string ChangedPropertyName { get; private set; }

        /// <summary>
        /// Changed font property value
        /// </summary>
        public object NewValue { get; private set; }

        /// <summary>
        /// Changed Selection or TextPointer.
        /// </summary>
        public bool IsSelectionChanged { get; private set; }
        #endregion Property

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_changedFontPropertyName">Changed font property name.</param>
        /// <param name="i_newValue">Changed font property value.</param>
        /// <param name="i_isSelectionChanged">Weather seleciton changed.</param>
        public CDtRichTextFontPropertyChangedEventArgs(string i_changedFontPropertyName, object i_newValue, bool i_isSelectionChanged)
        {
            // All three values are fixed at construction by the private setters. Handlers
            // interpret NewValue according to ChangedPropertyName; nothing here ties the two
            // together.
            ChangedPropertyName = i_changedFontPropertyName;
            NewValue = i_newValue;
            IsSelectionChanged = i_isSelectionChanged;
        }
        #endregion Constructor

        #region Debug
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The string that represents the current object.</returns>
        public override string ToString()
        {
            // IsSelectionChanged is not included, and a null NewValue is written as empty text.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} FontPropertyName: {1} NewValue: {2}", base.ToString(), ChangedPropertyName, NewValue);
        }
        #endregion Debug
    }
}
