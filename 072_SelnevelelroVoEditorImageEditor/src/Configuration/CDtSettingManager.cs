using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Editor.Image.Editor.Configuration
{
    /// <summary>
    /// Setting data manager.
    /// </summary>
    internal static class CDtSettingManager
    {
        /// <summary>
        /// File Name.
        /// </summary>
        private const string FILENAME = "ImageSettings.xml";

        /// <summary>
        /// Version.
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// Element Name Root.
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "ImageSettings";

        /// <summary>
        /// Element Name Version.
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";

        /// <summary>
        /// Format for Child.
        /// </summary>
        private const string XPATH_CHILD_FORMAT = "child::{0}";

        /// <summary>
        /// Element Name of Navigation Pane Width.
        /// </summary>
        private const string XML_NAVIGATION_PANE_WIDTH = "NavigationPaneWidth";

        /// <summary>
        /// Element Name of IsNavigationPaneVisible.
        /// </summary>
        private const string XML_IS_NAVIGATION_PANE_VISIBLE = "IsNavigationPaneVisible";

        /// <summary>
        /// Read the setting data.
        /// </summary>
        /// <returns>Setting data ( the value of an item isn't set when the value doesn't exist. )</returns>
        internal static CDtSettingData Read()
        {
            // Created outside the try so every exit path returns it. Items not reached keep the
            // defaults set by the constructor.
            var result = new CDtSettingData();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));

                string filePath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetLocalAppDataPath("ImageEditor"), FILENAME);
                XmlDocument xmlSettingData = new XmlDocument();

                if (File.Exists(filePath))
                {
                    CIwFile.Load(ref xmlSettingData, filePath);
                    // A missing element yields an empty string, which Double.Parse rejects with
                    // FormatException.
                    result.NavigationPaneWidth = parseGridLength(xmlSettingData, XML_NAVIGATION_PANE_WIDTH);
                    // This is read after the width, so a bad or missing width also leaves this
                    // flag at its default. Boolean.Parse ignores case, so the "True" or "False"
                    // written by Write reads back. An empty value throws FormatException.
                    result.IsNavigationPaneVisible = Boolean.Parse(getValue(xmlSettingData, XML_IS_NAVIGATION_PANE_VISIBLE));
                }

                return result;
            }
            catch (FormatException)
            {
                // if the value is not in the correct format, not set the value.
                return result;
            }
            catch (Exception ex)
            {
                // Other failures are logged but not thrown, and the partly filled result is
                // returned. Examples are a file without the root element (a null lookup in
                // getValue), a negative or infinite width rejected by GridLength, an out-of-range
                // number, or an unreadable file.
                CDtDefines.LOGGER.LogErrorException(ex);
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// Write the setting data.
        /// </summary>
        /// <param name="settingData">Setting data.</param>
        internal static void Write(CDtSettingData settingData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", settingData);

                /////////////////////////////////////////////////////////////////////////////////
                // Open a file.

                string localSettingPath = string.Format(CultureInfo.InvariantCulture, "{0}", CIwAppEnvironment.GetLocalAppDataPath("ImageEditor"));
                // On first run the folder may not exist, and the file cannot be saved into a
                // missing folder.
                if (!Directory.Exists(localSettingPath))
                {
                    Directory.CreateDirectory(localSettingPath);
                }

                string filePath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetLocalAppDataPath("ImageEditor"), FILENAME);
                // Each Write rebuilds the document from scratch, so the file ends up holding only
                // the root and these two elements.
                XmlDocument xmlSettingData = new XmlDocument();

                // VERSION must stay "1.0", because CreateXmlDeclaration rejects any other XML
                // version.
                XmlDeclaration xmlDeclaration = xmlSettingData.CreateXmlDeclaration(VERSION, "UTF-8", null);

                // Create a Root element.
                XmlElement rootNode = xmlSettingData.CreateElement(XML_ELEMENTNAME_ROOT);

                // Add a root element.
                xmlSettingData.AppendChild(xmlDeclaration);
                // The declaration must be the first node, and the root must be in the document
                // before setValue, which looks the root up by name.
                xmlSettingData.AppendChild(rootNode);

                // Write input parameters.
                setValue(xmlSettingData, XML_NAVIGATION_PANE_WIDTH, settingData.NavigationPaneWidth.ToString());
                // GridLength.ToString gives invariant text such as "230" or "Auto", which matches
                // the invariant parse on read. A star width such as "2*" is written but fails to
                // parse later, so the width falls back to its default.
                setValue(xmlSettingData, XML_IS_NAVIGATION_PANE_VISIBLE, settingData.IsNavigationPaneVisible.ToString());

                // Save the file.
                CIwFile.Save(xmlSettingData, filePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Unlike Read, a failure here reaches the caller after logging.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Private Method

        /// <summary>
        /// Parse a string to a GridLength type.
        /// When the string is not in the correct format, an exception is thrown.
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument.</param>
        /// <param name="i_elementName">Element name.</param>
        /// <returns>Parsed GridLength. (The default value is "new GridLength(0)").</returns>
        private static GridLength parseGridLength(XmlDocument i_xmlDocument, string i_elementName)
        {
            GridLength returnValue = new GridLength();
            string gridLengthString = getValue(i_xmlDocument, i_elementName);
            // This is an exact, case-sensitive match against "Auto". Anything else must be a plain
            // number: "230" gives a 230-pixel width, while "auto" or "1*" throw FormatException.
            if (GridLength.Auto.ToString().Equals(gridLengthString))
            {
                returnValue = GridLength.Auto;
            }
            else
            {
                returnValue = new GridLength(Double.Parse(gridLengthString, CultureInfo.InvariantCulture));
            }

            return returnValue;
        }

        /// <summary>
        /// Get a value from XML file.
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument.</param>
        /// <param name="i_elementName">Element name.</param>
        /// <returns>When the element doesn't exist, a value is empty.</returns>
        private static string getValue(XmlDocument i_xmlDocument, string i_elementName)
        {
            string returnValue = "";
            // Only the first matching element under the root counts. If the root is missing, the
            // first lookup returns null and the second call throws NullReferenceException.
            XmlNode targetNode = i_xmlDocument.SelectSingleNode(XML_ELEMENTNAME_ROOT).SelectSingleNode(i_elementName);

            if (targetNode != null)
            {
                returnValue = targetNode.InnerText;
            }

            return returnValue;
        }

        /// <summary>
        /// Set a value to XML file.
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument.</param>
        /// <param name="i_elementName">Element name.</param>
        /// <param name="i_value">Value for writing.</param>
        private static void setValue(XmlDocument i_xmlDocument, string i_elementName, string i_value)
        {
            // Appends without checking for an existing element, so calling twice with one name
            // leaves duplicates, and getValue then reads the first.
            XmlNode node = i_xmlDocument.CreateNode(XmlNodeType.Element, i_elementName, null);
            // The root must already be appended, or rootNode is null.
            XmlNode rootNode = i_xmlDocument.SelectSingleNode(XML_ELEMENTNAME_ROOT);
            node.InnerText = i_value;
            rootNode.AppendChild(node);
        }

        #endregion Private Method
    }
}
