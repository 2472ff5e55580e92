using System.Globalization;


namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    #region CDtTextControlData class
    /// <summary>
    /// Defines the CDtTextControlData data class for text control
    /// </summary>
    public class CDtTextControlData : CDtItemsControlData
    {
        #region Member fields
        /// <summary>
        /// _text
        /// </summary>
        private string _text;

        /// <summary>
        /// _bindableSelectionStart
        /// </summary>
        private int _bindableSelectionStart;

        #endregion

        #region Member variables
        /// <summary>
        /// _text
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                // string.Equals is ordinal and case-sensitive, and null and empty count as
                // different, so a change between them notifies.
                if (false == string.Equals(_text, value))
                {
                    _text = value;
                    OnPropertyChanged(PROPERTY_NAME_TEXT);
                }
            }
        }

        /// <summary>
        /// _bindableSelectionStart
        /// </summary>
        public int BindableSelectionStart
        {
            get { return _bindableSelectionStart; }
            set
            {
                // There is no range check; any int, including negatives or values past the text
                // length, is stored and reported.
                if (false == object.Equals(_bindableSelectionStart, value))
                {
                    _bindableSelectionStart = value;
                    OnPropertyChanged(PROPERTY_NAME_BINDABLE_SELECTION_START);
                }
            }
        }

        #endregion

        #region Construction and deconstruction methods
        /// <summary>
        /// Default constructor for this class
        /// </summary>
        /// <param name="i_itemKey">Item key property</param>
        public CDtTextControlData(DtBindingSourceKey i_itemKey)
            : base(i_itemKey)
        {
            // Text starts as empty rather than null, so readers can use it without a null check
            // until null is assigned.
            _text = string.Empty;
        }

        #endregion

        #region Override methods
        /// <summary>
        /// ToString method for internal data
        /// </summary>
        /// <returns>Internal data as strings</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Text: {1} BindableSelectionStart:{2}", base.ToString(), _text, _bindableSelectionStart);
        }

        #endregion

        #region Property name strings
        /// <summary>
        /// These strings must match the property names, or bindings will not react to the
        /// notifications.
        /// </summary>
        public const string PROPERTY_NAME_TEXT = "Text";  //!< Text property name
        public static readonly string PROPERTY_NAME_BINDABLE_SELECTION_START = "BindableSelectionStart";  //!< BindableSelectionStart property name
        #endregion Property name strings

    }
    #endregion CDtTextControlData class
}
