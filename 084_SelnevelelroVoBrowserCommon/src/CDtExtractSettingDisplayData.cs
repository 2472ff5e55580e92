using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// It is a class for display data of extraction settings list.
    /// </summary>
    public class CDtExtractSettingDisplayData
    {
        /// <summary>
        /// Returns the cabinet extraction settings information.
        /// </summary>
        public CDtExtractSettingsData ExtractSettingsData
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the cabinet Icon library.
        /// </summary>
        public ImageSource LibraryIcon
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the library name.
        /// </summary>
        public string LibraryName
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the name of the property.
        /// </summary>
        public string PropertyName
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the description of the extraction setting.
        /// </summary>
        public string RegexDescription
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the regular expression pattern of the extraction setting.
        /// </summary>
        public string RegexPattern
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a state showing whether the string should
        /// be classified case sensitive(True) or case insensitive(False).
        /// </summary>
        public bool RegexClassifyCase
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_cabinet">cabinet information.</param>
        /// <param name="i_extractXmlData">extraction setting information</param>
        [System.CLSCompliant(false)]
        public CDtExtractSettingDisplayData(IDtViewItemInfo i_cabinet, CDtExtractSettingsData i_extractXmlData)
        {
            // Only the settings data is required. A null cabinet is allowed and falls back to
            // values from the settings.
            if (i_extractXmlData == null)
            {
                throw new System.ArgumentNullException("i_extractXmlData", "Argument i_extractXmlData is null.");
            }

            if (i_cabinet != null)
            {
                // Since the library information is being held from the outside,
                // when it is normal, it is obtained from library information.
                LibraryIcon = i_cabinet.IconImageSource;
                LibraryName = i_cabinet.DisplayFileLeafName;
            }
            else
            {
                // Library undefined state?
                // Since it can not be found from library information,
                // acquired from the extraction setting information.
                LibraryIcon = CDtIconManager.Instance.GetLibraryIcon(
                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                    + "ico_library_undefined.png");
                // The name comes from the settings, and the icon is the fixed undefined-library
                // image.
                LibraryName = i_extractXmlData.LibraryName;
            }

            // These values are copied once. ExtractSettingsData keeps the reference, so a later
            // change to its settable LibraryName shows there but not in LibraryName here.
            PropertyName = i_extractXmlData.PropertyName;
            RegexDescription = i_extractXmlData.RegexDescription;
            RegexPattern = i_extractXmlData.RegexPattern;
            RegexClassifyCase = i_extractXmlData.RegexClassifyCase;
            ExtractSettingsData = i_extractXmlData;
        }
    }
}
