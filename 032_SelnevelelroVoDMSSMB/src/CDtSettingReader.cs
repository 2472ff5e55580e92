/*
 * Reads one integer setting, the search hit-count offset, from an XML configuration file and keeps
 * it in a static field for the life of the process. On its first call,
 * GetWdsSearchMaxHitCountOffset passes an XPath and the built-in default to getSetting, which
 * loads the file, finds the node and parses its text. Each failure along that path returns the
 * default instead of throwing: a missing file, one of the caught load exceptions, an absent or
 * empty node, or text that does not parse.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Selnevel.elroVo.DMS.SMB
{
    #region Static class
    static internal class CDtSettingReader
    {
        /// <summary>
        /// Built once, when the type is initialized, by joining the directory that
        /// CIwAppEnvironment returns, a separator and a fixed file name.
        /// </summary>
        static private string s_configFilePath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + Path.DirectorySeparatorChar + "elroVo.DMS.SMB.Config.xml";
        /// <summary>
        /// Holds NOSETTINGS_VALUE until the first lookup. A default returned by getSetting is
        /// cached the same way, so a file that appears later is not read.
        /// </summary>
        private static int s_wdsSearchMaxHitCountOffset = NOSETTINGS_VALUE;

        private const Int32 NOSETTINGS_VALUE = Int32.MinValue;

        #region CONSTANT DEFAULT SETTINGS
        private const Int32 DEFAULT_WDSSEARCH_MAXHITCOUNTOFFSET = 3000;
        #endregion

        #region PUBLIC METHODS

        internal static Int32 GetWdsSearchMaxHitCountOffset()
        {
            Int32 setting = s_wdsSearchMaxHitCountOffset;

            if (setting != NOSETTINGS_VALUE)
            {
                return setting;
            }
            else
            {
                // The file is read only while the cache still holds the Int32.MinValue marker.
                // From then on the cached value is returned without touching the disk.
                setting = getSetting("/ProtocolHandlerSMB/WdsSearch/MaxHitCountOffset", DEFAULT_WDSSEARCH_MAXHITCOUNTOFFSET);
                s_wdsSearchMaxHitCountOffset = setting;
                return setting;
            }
        }

        #endregion

        #region Private method

        private static Int32 getSetting(string i_xPath, Int32 i_defaultValue)
        {
            if (!System.IO.File.Exists(s_configFilePath))
            {
                return i_defaultValue;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                CIwFile.Load(ref doc, s_configFilePath, false);
            }
            catch (ArgumentException)
            {
                return i_defaultValue;
            }
            catch (XmlException)
            {
                return i_defaultValue;
            }
            catch (System.IO.IOException) { return i_defaultValue; }
            catch (System.UnauthorizedAccessException) { return i_defaultValue; }
            catch (System.NotSupportedException) { return i_defaultValue; }
            catch (System.Security.SecurityException) { return i_defaultValue; }

            // No prefixes are registered, so the XPath matches only elements that are in no
            // namespace. If the file's root declares a default namespace, the lookup finds nothing
            // and the default is used.
            XmlNamespaceManager xmlNsManager = new XmlNamespaceManager(doc.NameTable);
            XmlNode xmlNode = doc.SelectSingleNode(i_xPath, xmlNsManager);

            if (xmlNode == null || xmlNode.FirstChild == null)
            {
                return i_defaultValue;
            }

            // For a text node, the first child's Value is the element's text. An element child
            // gives null, which TryParse rejects, so the default is returned.
            string xmlStringValue = xmlNode.FirstChild.Value;

            try
            {
                Int32 intValue;
                // NumberStyles.Any with the invariant culture accepts surrounding spaces, a sign
                // and ',' group separators, so " 3,000 " yields 3000. Text outside the Int32 range
                // fails and the default is returned.
                if (!Int32.TryParse(xmlStringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue))
                {
                    return i_defaultValue;
                }
                else
                {
                    return intValue;
                }
            }
            catch (ArgumentException)
            {
                return i_defaultValue;
            }
        }

        #endregion
    }
    #endregion
}
