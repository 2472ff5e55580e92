using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    /// <summary>
    /// GroupBox header language combo box item view model.
    /// </summary>
    internal class CDtLanguageComboBoxItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The property name of the language.
        /// </summary>
        public const string LANGUAGE_COMBOBOX_LANGUAGE = "Language";

        /// <summary>
        /// The property name of the language string.
        /// </summary>
        public const string LANGUAGE_COMBOBOX_LANGUAGE_STRING = "LanguageString";

        /// <summary>
        /// GroupBox header language.
        /// </summary>
        private CIwLocaleData m_language;

        /// <summary>
        /// GroupBox header language string displayed on combo box.
        /// </summary>
        private string m_languageString;

        /// <summary>
        /// Gets or sets iW system's language.
        /// </summary>
        public CIwLocaleData Language
        {
            get
            {
                return this.m_language;
            }

            set
            {
                // The first assignment always notifies because the field starts null. After that,
                // CIwLocaleData.Equals decides what counts as a change.
                if ((null == this.m_language) ||
                    (!this.m_language.Equals(value)))
                {
                    this.m_language = value;
                    this.NotifyPropertyChanged(LANGUAGE_COMBOBOX_LANGUAGE);
                }
            }
        }

        /// <summary>
        /// Gets or sets iW system's language string.
        /// </summary>
        public string LanguageString
        {
            get
            {
                return this.m_languageString;
            }

            set
            {
                // The first assignment always notifies, even when null is assigned. After that,
                // strings are compared ordinally and case-sensitively.
                if ((null == this.m_languageString) ||
                    (!this.m_languageString.Equals(value)))
                {
                    this.m_languageString = value;
                    this.NotifyPropertyChanged(LANGUAGE_COMBOBOX_LANGUAGE_STRING);
                }
            }
        }
    }
}
