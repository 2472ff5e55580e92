namespace Selnevel.elroVo.DMS.DMConvert
{
    using System;
    using System.Xml;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.DMS.Exception;
    using System.IO;
    using System.Globalization;
    using System.Windows;
    using System.Text;

    /// <summary>
    /// This class create capabilities instance from xml.
    /// </summary>
    internal class CDtAccessInfoCapabilityManager
    {
        /// <summary>
        /// Define the ElementNameDisplayName.
        /// </summary>
        protected const string ElementNameDisplayName = "DisplayName";

        /// <summary>
        /// Define the ElementNameLibraryPathLabel.
        /// </summary>
        protected const string ElementNameLibraryPathLabel = "LibraryPathLabel";

        /// <summary>
        /// Define the ElementNameBrowseButton.
        /// </summary>
        protected const string ElementNameBrowseButton = "BrowseButton";

        /// <summary>
        /// Define the ElementNameLibraryNameLabel.
        /// </summary>
        protected const string ElementNameLibraryNameLabel = "LibraryNameLabel";

        /// <summary>
        /// Define the ElementNameTestConnectionButton.
        /// </summary>
        protected const string ElementNameTestConnectionButton = "TestConnectionButton";

        /// <summary>
        /// Define the ElementNameIconImageLabel.
        /// </summary>
        protected const string ElementNameIconImageLabel = "IconImageLabel";

        /// <summary>
        /// Define the ElementNameConnectImageLabel.
        /// </summary>
        protected const string ElementNameConnectImageLabel = "ConnectImageLabel";

        /// <summary>
        /// Define the ElementNameConnectImageImportButton.
        /// </summary>
        protected const string ElementNameConnectImageImportButton = "ConnectImageImportButton";

        /// <summary>
        /// Define the ElementNameDisconnectImageLabel.
        /// </summary>
        protected const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";

        /// <summary>
        /// Define the ElementNameDisconnectImageImportButton.
        /// </summary>
        protected const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";

        /// <summary>
        /// Define the ElementNameDefaultConnectImageButton.
        /// </summary>
        protected const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";

        /// <summary>
        /// Define the ElementNameDefaultDisconnectImageButton.
        /// </summary>
        protected const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";

        /// <summary>
        /// Define the ElementNameOKButton.
        /// </summary>
        protected const string ElementNameOKButton = "OKButton";

        /// <summary>
        /// Define the ElementNameCancelButton.
        /// </summary>
        protected const string ElementNameCancelButton = "CancelButton";

        /// <summary>
        /// Define the ElementNameScaledImageConnectDisplayName.
        /// </summary>
        protected const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";

        /// <summary>
        /// Define the ElementNameScaledImageDisconnectDisplayName.
        /// </summary>
        protected const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";

        /// <summary>
        /// Define the ElementNameScaledImageFiltersComboBox.
        /// </summary>
        protected const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";

        /// <summary>
        /// Define the converter libray icon file path.
        /// </summary>
        protected const string ICON_LIBRARY_PNG = @"Image\ico_dmconv_library.png";

        /// <summary>
        /// Define the converter libray off icon file path.
        /// </summary>
        protected const string ICON_LIBRARY_OFF_PNG = @"Image\ico_dmconv_library_off.png";

        /// <summary>
        /// Define the glossary resource dictonary.
        /// </summary>
        private static ResourceDictionary s_glResourceDic;

        /// <summary>
        /// Get a value from glossary resource dictionary.
        /// </summary>
        /// <param name="i_glId">glossary id.</param>
        /// <returns>glossary value. if glossary id is not defined in dictionary, return a glossary id.</returns>
        private static string getGlossaryDicValue(string i_glId)
        {
            // A null id is rejected here with a CDtDMSException, before it ever reaches the
            // dictionary indexer.
            if (i_glId == null)
            {
                throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
            }

            // A missing id falls back to the id itself, so an untranslated caption shows the raw
            // id rather than null. A stored value that is not a string comes back as null from the
            // "as" cast.
            if (s_glResourceDic[i_glId] == null)
            {
                return i_glId;
            }
            else
            {
                return s_glResourceDic[i_glId] as string;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAccessInfoCapabilityManager"/> class.
        /// </summary>
        private CDtAccessInfoCapabilityManager()
        {
        }

        /// <summary>
        /// Get the plugin capability.
        /// </summary>
        /// <param name="accessInfoCapabilityXml">AccessInfoCapability.xml path.</param>
        /// <param name="i_glResourceDic">glossary resource dictionary.</param>
        /// <returns>CDtAccessInfoCapability instance of converter.</returns>
        internal static CDtAccessInfoCapability GetCapability(string accessInfoCapabilityXml, ResourceDictionary i_glResourceDic)
        {
            // Checked before the dictionary is stored, because getGlossaryDicValue reads the
            // static field without a null check of its own.
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
            }

            // The dictionary is kept in a static field shared by every caller. The last
            // GetCapability call decides which dictionary getGlossaryDicValue uses.
            s_glResourceDic = i_glResourceDic;
            FileStream stream = null;
            XmlDocument xmldoc = new XmlDocument();
            try
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing. The using block closes the stream before parsing results are used.
                using (stream = File.Open(accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    xmldoc.Load(stream);
                }
            }
            catch (XmlException e)
            {
                // Malformed XML is rethrown unchanged. Any other failure, such as a missing file
                // or denied access, becomes CDtItemNotFoundException carrying the path.
                CDtLogging.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtLogging.LogErrorException(e);
                throw CDtItemNotFoundException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", accessInfoCapabilityXml), e);
            }

            // Create capabilities instance from the AccessInfoCapability.xml.
            CDtAccessInfoCapabilityConvert cap = new CDtAccessInfoCapabilityConvert();

            // Each listed element must exist in the file. If one is missing, the [0] index yields
            // null and InnerXml throws. Only the first occurrence is read, and its InnerXml is
            // used as the glossary id, so the element should hold plain text.
            XmlNode node = xmldoc.GetElementsByTagName(ElementNameDisplayName)[0];
            cap.DisplayName = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameLibraryPathLabel)[0];
            cap.LibraryPathLabel = getGlossaryDicValue(node.InnerXml);

            // No caption is loaded for the browse button, which matches DisplayBrowseButton being
            // fixed to false below.
            cap.BrowseButton = string.Empty;

            node = xmldoc.GetElementsByTagName(ElementNameLibraryNameLabel)[0];
            cap.LibraryNameLabel = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameTestConnectionButton)[0];
            cap.TestConnectionButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameIconImageLabel)[0];
            cap.IconImageLabel = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameConnectImageLabel)[0];
            cap.ConnectImageLabel = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameConnectImageImportButton)[0];
            cap.ConnectImageImportButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameDisconnectImageLabel)[0];
            cap.DisconnectImageLabel = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameDisconnectImageImportButton)[0];
            cap.DisconnectImageImportButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameDefaultConnectImageButton)[0];
            cap.DefaultConnectImageButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameDefaultDisconnectImageButton)[0];
            cap.DefaultDisconnectImageButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameOKButton)[0];
            cap.OKButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameCancelButton)[0];
            cap.CancelButton = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameScaledImageConnectDisplayName)[0];
            cap.ScaledImageConnectDisplayName = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameScaledImageDisconnectDisplayName)[0];
            cap.ScaledImageDisconnectDisplayName = getGlossaryDicValue(node.InnerXml);

            node = xmldoc.GetElementsByTagName(ElementNameScaledImageFiltersComboBox)[0];
            cap.ScaledImageFiltersComboBox = getGlossaryDicValue(node.InnerXml);

            // The below of this is a setting value.(fixed)
            cap.ChangeLibraryPath = false;
            // These flags are not read from the XML. The name can be edited but the path cannot,
            // and only the test-connection button is shown.
            cap.ChangeLibraryName = true;
            cap.DisplayBrowseButton = false;
            cap.DisplayTestConnectionButton = true;
            // Both limits are fixed at 255 characters.
            cap.LibraryPathMaxLength = 255;
            cap.LibraryNameMaxLength = 255;

            // icon image path.
            string iconPath = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\Convert", LocaleType.Current)).Append(Path.DirectorySeparatorChar).Append(ICON_LIBRARY_PNG).ToString();
            // The path is built as the common data folder, then a separator, then the relative
            // name. For example "<data folder>" plus "\" plus "Image\ico_dmconv_library.png".
            cap.DefaultIconPath_ON = iconPath;
            string iconOffPath = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\Convert", LocaleType.Current)).Append(Path.DirectorySeparatorChar).Append(ICON_LIBRARY_OFF_PNG).ToString();
            // The off icon comes from the same folder as the on icon; only the file name differs.
            cap.DefaultIconPath_OFF = iconOffPath;

            return cap;
        }
    }
}
