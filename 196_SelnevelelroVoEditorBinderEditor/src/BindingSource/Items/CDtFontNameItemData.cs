/*
 * Font name entry for a print-settings item list that adds one string, InvariantCultureFontName,
 * to the inherited item data and appends it to the base text in ToString.
 */
using System;
using System.Globalization;


namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    #region CDtFontNameItemData class
    /// <summary>
    /// Defines data structure of this font name item 
    /// </summary>
    public class CDtFontNameItemData : CDtPrintSettingsBasicItemData
    {
        #region Member fields
        /// <summary>
        /// _invariantCultureFontName
        /// </summary>
        private string _invariantCultureFontName;

        #endregion

        #region Member variables
        /// <summary>
        /// _invariantCultureFontName
        /// </summary>
        public string InvariantCultureFontName
        {
            get
            {
                return _invariantCultureFontName;
            }

            set
            {
                // string.Equals is ordinal and case-sensitive, so changing "Arial" to "arial"
                // notifies, while setting null over null or an identical string does nothing.
                if (false == string.Equals(_invariantCultureFontName, value))
                {
                    _invariantCultureFontName = value;
                    OnPropertyChanged(PROPERTY_NAME_INVARIANT_CULTURE_FONT_NAME);
                }
            }
        }

        #endregion

        #region Construction and deconstruction methods

        /// <summary>
        /// The font name starts as null, so ToString prints an empty value for it until it is set.
        /// </summary>
        public CDtFontNameItemData()
        {
        }

        #endregion

        #region Generic methods
        /// <summary>
        /// Override ToString method
        /// </summary>
        public override string ToString()
        {   
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} " + PROPERTY_NAME_INVARIANT_CULTURE_FONT_NAME + ": {1}"
                                           , base.ToString(), InvariantCultureFontName);
        }
        #endregion

        #region Property name strings
        /// <summary>
        /// The ToString format is built from this constant, so renaming it changes the logged label
        /// as well as the notified property name.
        /// </summary>
        public static readonly string PROPERTY_NAME_INVARIANT_CULTURE_FONT_NAME = "InvariantCultureFontName";      //!< InvariantCultureFontName property name
        #endregion Property name strings
    }
    #endregion
}
