using System;
using System.IO;
using System.Text;
using System.Xml;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System.Windows;
using System.Globalization;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Library settings information management
    /// </summary>
    class CDtAccessInfoCapabilityManager
    {

        /// <summary>
        /// Display name
        /// </summary>
        protected const string ElementNameDisplayName = "DisplayName";

        /// <summary>
        /// Library path
        /// </summary>
        protected const string ElementNameLibraryPathLabel = "LibraryPathLabel";

        /// <summary>
        /// Browse button
        /// </summary>
        protected const string ElementNameBrowseButton = "BrowseButton";

        /// <summary>
        /// Library name
        /// </summary>
        protected const string ElementNameLibraryNameLabel = "LibraryNameLabel";

        /// <summary>
        /// Icon Image
        /// </summary>
        protected const string ElementNameIconImageLabel = "IconImageLabel";

        /// <summary>
        /// Connect_image
        /// </summary>
        protected const string ElementNameConnectImageLabel = "ConnectImageLabel";

        /// <summary>
        /// Connect_image import button
        /// </summary>
        protected const string ElementNameConnectImageImportButton = "ConnectImageImportButton";

        /// <summary>
        /// Disconnect_image
        /// </summary>
        protected const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";

        /// <summary>
        /// Disconnect_image import button
        /// </summary>
        protected const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";

        /// <summary>
        /// Default connect_image button
        /// </summary>
        protected const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";

        /// <summary>
        /// Default disconnect_image button
        /// </summary>
        protected const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";

        /// <summary>
        /// OK button
        /// </summary>
        protected const string ElementNameOKButton = "OKButton";

        /// <summary>
        /// Cancel button
        /// </summary>
        protected const string ElementNameCancelButton = "CancelButton";

        /// <summary>
        /// Scaled image connect_display name
        /// </summary>
        protected const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";

        /// <summary>
        /// Scaled image disconnect_display name
        /// </summary>
        protected const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";

        /// <summary>
        /// Scaled image connect size
        /// </summary>
        protected const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";

        /// <summary>
        /// Library icon
        /// </summary>
        protected const string ICON_LIBRARY_PNG = @"Image\ico_fax_library.png";

        /// <summary>
        /// Library icon disconnect
        /// </summary>
        protected const string ICON_LIBRARY_OFF_PNG = @"Image\ico_fax_library_off.png";

        /// <summary>
        /// glossary 
        /// </summary>
        private static ResourceDictionary s_glResourceDic;

        /// <summary>
        /// Get the glossary dictionary value
        /// </summary>
        /// <param name="i_glId">glossary id</param>
        /// <returns>Glossary dictionary value</returns>
        private static string getGlossaryDicValue(string i_glId)
        {
            // Null is rejected because the dictionary lookup below needs a key.
            if (i_glId == null)
            {
                throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
            }
            // A missing glossary entry shows the id itself, so a label with an unknown id appears
            // as that raw id text.
            if (s_glResourceDic[i_glId] == null)
            {
                return i_glId;
            }
            // A resource that is not a string yields null.
            return s_glResourceDic[i_glId] as string;
        }

        // Constructor
        private CDtAccessInfoCapabilityManager()
        {
        }

        /// <summary>
        /// It gets capability of bridge library plugin.
        /// </summary>
        /// <param name="i_glResourceDic">It means local resource dictionary which has glossay id mapping text.</param>
        /// <param name="accessInfoCapabilityXml">Load target XML</param>
        /// <returns>Capability</returns>
        internal static CDtAccessInfoCapability GetCapability(string accessInfoCapabilityXml, ResourceDictionary i_glResourceDic)
        {
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
            }

            // getGlossaryDicValue reads this static field, so it must be set before any label
            // lookup; each call replaces it for all later lookups.
            s_glResourceDic = i_glResourceDic;

            // XML to load
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // ReadWrite sharing lets the file be read while another process has it open for
                // writing.
                using (FileStream stream = File.Open(accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    xmlDoc.Load(stream);
                }
            }
            catch (XmlException exXml)
            {
                CDtLogging.LogErrorException(exXml);
                // Parse errors are rethrown unchanged; any other load failure, such as a missing
                // or locked file, is wrapped below as item-not-found with the path.
                throw;
            }
            catch (System.Exception ex)
            {
                CDtLogging.LogErrorException(ex);
                throw CDtItemNotFoundException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", accessInfoCapabilityXml), ex);
            }

            // The fax type adds no members; it only marks the capability as belonging to this
            // plug-in.
            CDtAccessInfoCapabilityFax retValue = new CDtAccessInfoCapabilityFax();

            // XmlNodeList returns null for an index past the end, so every element below is
            // required; a missing one fails with NullReferenceException at InnerXml. InnerXml
            // keeps markup and escapes, so the text is used as the glossary id exactly as written.
            XmlNode node = xmlDoc.GetElementsByTagName(ElementNameDisplayName)[0];
            // Display name
            retValue.DisplayName = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameLibraryPathLabel)[0];
            // Library path
            retValue.LibraryPathLabel = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameBrowseButton)[0];
            // Browse button
            retValue.BrowseButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameLibraryNameLabel)[0];
            // Library name
            retValue.LibraryNameLabel = getGlossaryDicValue(node.InnerXml);

            // Test connection button
            retValue.TestConnectionButton = "";

            node = xmlDoc.GetElementsByTagName(ElementNameIconImageLabel)[0];
            // Icon image
            retValue.IconImageLabel = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameConnectImageLabel)[0];
            // Connect image
            retValue.ConnectImageLabel = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameConnectImageImportButton)[0];
            // Import button
            retValue.ConnectImageImportButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameDisconnectImageLabel)[0];
            // Disconnect_image
            retValue.DisconnectImageLabel = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameDisconnectImageImportButton)[0];
            // Disconnect_image import button
            retValue.DisconnectImageImportButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameDefaultConnectImageButton)[0];
            // Default connect_image button
            retValue.DefaultConnectImageButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameDefaultDisconnectImageButton)[0];
            // Default disconnect_image button
            retValue.DefaultDisconnectImageButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameOKButton)[0];
            // OK button
            retValue.OKButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameCancelButton)[0];
            // Cancel button
            retValue.CancelButton = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameScaledImageConnectDisplayName)[0];
            // Scaled image connect_display name
            retValue.ScaledImageConnectDisplayName = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameScaledImageDisconnectDisplayName)[0];
            // Scaled image disconnect_display name
            retValue.ScaledImageDisconnectDisplayName = getGlossaryDicValue(node.InnerXml);

            node = xmlDoc.GetElementsByTagName(ElementNameScaledImageFiltersComboBox)[0];
            // Scaled image size
            retValue.ScaledImageFiltersComboBox = getGlossaryDicValue(node.InnerXml);

            // Changing Library path possibility
            retValue.ChangeLibraryPath = false;

            // Changing Library name possibility
            retValue.ChangeLibraryName = true;

            // Display
            retValue.DisplayBrowseButton = false;

            // Change display
            retValue.DisplayTestConnectionButton = false;

            // Library path
            retValue.LibraryPathMaxLength = 255;

            // Library name
            retValue.LibraryNameMaxLength = 255;

            // Library icon
            string defaultIconPathTmp_on = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\Fax", LocaleType.Neutral))
                .Append(Path.DirectorySeparatorChar)
                .Append(ICON_LIBRARY_PNG).ToString();
            // Icon paths come from the common app data root, unlike DEFAULT_ICON_PATH_ON, which
            // uses the installed root.
            retValue.DefaultIconPath_ON = defaultIconPathTmp_on;

            // Library icon disconnect
            string defaultIconPathTmp_off = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\Fax", LocaleType.Neutral))
                .Append(Path.DirectorySeparatorChar)
                .Append(ICON_LIBRARY_OFF_PNG).ToString();
            retValue.DefaultIconPath_OFF = defaultIconPathTmp_off;

            return retValue;
        }
    }
}
