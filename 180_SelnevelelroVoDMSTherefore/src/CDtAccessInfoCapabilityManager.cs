/*
 * Builds the set of labels and settings for the library registration dialog from a capability XML
 * file. GetCapability stores the given glossary dictionary in a static field and reads the file.
 * For each known element it takes the first match's inner XML as a glossary key, and
 * getGlossaryDicValue swaps that key for its glossary text. Fixed flags, length limits and the
 * default icon paths are then filled in. Because the dictionary lives in a static field,
 * getGlossaryDicValue depends on GetCapability having set it first.
 */
namespace Selnevel.elroVo.DMS.Therefore
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Windows;

    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Utility;

    /// <summary>
    /// Holds only static members; the private constructor below keeps it from being instantiated.
    /// </summary>
    internal class CDtAccessInfoCapabilityManager
    {
        /// <summary>
        /// Tag names looked up in the capability XML. Each must be present in the file, and only
        /// the first element with each name is read.
        /// </summary>
        protected const string ElementNameDisplayName = "DisplayName";
        protected const string ElementNameLibraryPathLabel = "LibraryPathLabel";
        protected const string ElementNameBrowseButton = "BrowseButton";
        protected const string ElementNameLibraryNameLabel = "LibraryNameLabel";
        protected const string ElementNameIconImageLabel = "IconImageLabel";
        protected const string ElementNameConnectImageLabel = "ConnectImageLabel";
        protected const string ElementNameConnectImageImportButton = "ConnectImageImportButton";
        protected const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";
        protected const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";
        protected const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";
        protected const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";
        protected const string ElementNameOKButton = "OKButton";
        protected const string ElementNameCancelButton = "CancelButton";
        protected const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";
        protected const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";
        protected const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";

        /// <summary>
        /// Set by each GetCapability call and read by getGlossaryDicValue; a later call replaces
        /// the dictionary stored by an earlier one.
        /// </summary>
        private static ResourceDictionary s_glResourceDic;

        /// <summary>
        /// Turns a glossary key into display text. A null key throws, a key with no entry is
        /// returned unchanged, and a found entry is returned cast to string. For example, key "X"
        /// with no entry in the dictionary gives back "X".
        /// </summary>
        private static string getGlossaryDicValue(string i_glId)
        {
            if (i_glId == null)
            {
                throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
            }

            // The ResourceDictionary indexer yields null for a missing key, which is how an
            // unknown key is detected here.
            if (s_glResourceDic[i_glId] == null)
            {
                return i_glId;
            }
            else
            {
                // An entry whose value is not a string gives null through the cast.
                return s_glResourceDic[i_glId] as string;
            }
        }

        private CDtAccessInfoCapabilityManager()
        {
        }
        /// <summary>
        /// Throws on a null glossary before the file is touched; the path must name a readable
        /// capability file.
        /// </summary>
        internal static CDtAccessInfoCapability GetCapability(string accessInfoCapabilityXml, ResourceDictionary i_glResourceDic)
        {
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
            }

            // This must come before any getGlossaryDicValue call below, since that method reads
            // only this static field.
            s_glResourceDic = i_glResourceDic;
            System.IO.FileStream fs;
            var xmlDoc = new XmlDocument();
            XmlNode node;

            try
            {
                // Load capability xml.
                using (fs = File.Open(accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The file is opened read-only with ReadWrite sharing, so it can be read while
                    // another process holds it open for writing. The using block closes the
                    // stream.
                    xmlDoc.Load(fs);
                }
            }
            catch (System.Xml.XmlException e)
            {
                // Malformed XML is logged and rethrown as is, so callers receive the original
                // XmlException.
                CDtLogging.LogErrorException(e);
                throw;
            }
            catch (System.Exception e)
            {
                // Any other failure, such as a missing file or denied access, is logged and
                // wrapped as an item-not-found exception carrying the path and the original error.
                CDtLogging.LogErrorException(e);
                throw CDtItemNotFoundException.NewInstance(
                    string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", accessInfoCapabilityXml), e);
            }

            // In the shown code the subclass adds nothing, so this is the base capability type
            // filled with this plugin's values.
            var accessInfoCapability = new CDtAccessInfoCapabilityTherefore();

            // DisplayName
            node = xmlDoc.GetElementsByTagName(ElementNameDisplayName)[0];
            // The element's InnerXml is used as the key, so any markup inside the element becomes
            // part of the key text.
            accessInfoCapability.DisplayName = getGlossaryDicValue(node.InnerXml);

            // LibraryPathLabel
            node = xmlDoc.GetElementsByTagName(ElementNameLibraryPathLabel)[0];
            accessInfoCapability.LibraryPathLabel = getGlossaryDicValue(node.InnerXml);

            // BrowseButton
            node = xmlDoc.GetElementsByTagName(ElementNameBrowseButton)[0];
            accessInfoCapability.BrowseButton = getGlossaryDicValue(node.InnerXml);

            // LibraryNameLabel
            node = xmlDoc.GetElementsByTagName(ElementNameLibraryNameLabel)[0];
            accessInfoCapability.LibraryNameLabel = getGlossaryDicValue(node.InnerXml);

            // TestConnectionButton
            // Therefore Plug-in does not use.
            accessInfoCapability.TestConnectionButton = string.Empty;

            // IconImageLabel
            node = xmlDoc.GetElementsByTagName(ElementNameIconImageLabel)[0];
            accessInfoCapability.IconImageLabel = getGlossaryDicValue(node.InnerXml);

            // ConnectImageLabel
            node = xmlDoc.GetElementsByTagName(ElementNameConnectImageLabel)[0];
            accessInfoCapability.ConnectImageLabel = getGlossaryDicValue(node.InnerXml);

            // ConnectImageImportButton
            node = xmlDoc.GetElementsByTagName(ElementNameConnectImageImportButton)[0];
            accessInfoCapability.ConnectImageImportButton = getGlossaryDicValue(node.InnerXml);

            // DisconnectImageLabel
            node = xmlDoc.GetElementsByTagName(ElementNameDisconnectImageLabel)[0];
            accessInfoCapability.DisconnectImageLabel = getGlossaryDicValue(node.InnerXml);

            // DisconnectImageImportButton
            node = xmlDoc.GetElementsByTagName(ElementNameDisconnectImageImportButton)[0];
            accessInfoCapability.DisconnectImageImportButton = getGlossaryDicValue(node.InnerXml);

            // DefaultConnectImageButton
            node = xmlDoc.GetElementsByTagName(ElementNameDefaultConnectImageButton)[0];
            accessInfoCapability.DefaultConnectImageButton = getGlossaryDicValue(node.InnerXml);

            // DefaultDisconnectImageButton
            node = xmlDoc.GetElementsByTagName(ElementNameDefaultDisconnectImageButton)[0];
            accessInfoCapability.DefaultDisconnectImageButton = getGlossaryDicValue(node.InnerXml);

            // OKButton
            node = xmlDoc.GetElementsByTagName(ElementNameOKButton)[0];
            accessInfoCapability.OKButton = getGlossaryDicValue(node.InnerXml);

            // CancelButton
            node = xmlDoc.GetElementsByTagName(ElementNameCancelButton)[0];
            accessInfoCapability.CancelButton = getGlossaryDicValue(node.InnerXml);

            // ScaledImageConnectDisplayName
            node = xmlDoc.GetElementsByTagName(ElementNameScaledImageConnectDisplayName)[0];
            accessInfoCapability.ScaledImageConnectDisplayName = getGlossaryDicValue(node.InnerXml);

            // ScaledImageDisconnectDisplayName
            node = xmlDoc.GetElementsByTagName(ElementNameScaledImageDisconnectDisplayName)[0];
            accessInfoCapability.ScaledImageDisconnectDisplayName = getGlossaryDicValue(node.InnerXml);

            // ScaledImageFiltersComboBox
            node = xmlDoc.GetElementsByTagName(ElementNameScaledImageFiltersComboBox)[0];
            accessInfoCapability.ScaledImageFiltersComboBox = getGlossaryDicValue(node.InnerXml);

            // These values do not come from the file and are the same on every call.
            accessInfoCapability.ChangeLibraryPath = false;
            accessInfoCapability.ChangeLibraryName = true;
            accessInfoCapability.DisplayBrowseButton = true;
            accessInfoCapability.DisplayTestConnectionButton = false;
            accessInfoCapability.LibraryPathMaxLength = 0;
            accessInfoCapability.LibraryNameMaxLength = 255;
            // Default icons come from the Image folder under the plugin's common application data
            // folder. These are the same paths the register dialog falls back to when no icon data
            // is set.
            accessInfoCapability.DefaultIconPath_ON = CDtAccessInfo.DEFAULT_ICON_PATH_ON;
            accessInfoCapability.DefaultIconPath_OFF = CDtAccessInfo.DEFAULT_ICON_PATH_OFF;

            // A new object is built on each call, and nothing is cached between calls.
            return accessInfoCapability;
        }
    }
}
