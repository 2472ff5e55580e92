/*
 * Translates OOXML conversion settings between a flat XML form, an Items element whose Item
 * children each carry a property attribute and a value attribute, and the CDtOOXmlSettingsData
 * view model. Reading walks the element's children through setProperty into a
 * CDtOOXmlSettingXmlData holder, which the view-model constructor then consumes. Writing parses
 * the current children the same way, lets isSaveSetting copy in any values the UI changed, and
 * only then rewrites value attributes through getDataFromProperty and appends Item nodes that were
 * missing. The five property-name constants are the shared vocabulary, so setProperty,
 * getDataFromProperty and createRootNode must agree on them. InitializeOOXmlSetting prepares a
 * folder and, for an empty document, the Items root the other methods walk.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// Class CDtOOXmlSettingXmlUtility.
    /// </summary>
    public static class CDtOOXmlSettingXmlUtility
    {
        #region Private member variables.

        /// <summary>
        /// LOG_CLASS_NAME.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOOXmlSettingXmlUtility";

        /// <summary>
        /// SETTING_PROPERTY_SELECTED_OCRLANGUAGE.
        /// </summary>
        private const string SETTING_PROPERTY_SELECTED_OCRLANGUAGE = "Selected OCRLanguage";

        /// <summary>
        /// SETTING_PROPERTY_ORIENTATION_CORRECTION.
        /// </summary>
        private const string SETTING_PROPERTY_ORIENTATION_CORRECTION = "Orientation Correction";

        /// <summary>
        /// SETTING_PROPERTY_SKEW_CORRECTION.
        /// </summary>
        private const string SETTING_PROPERTY_SKEW_CORRECTION = "Skew Correction";

        /// <summary>
        /// Is use columns instead frame checkbox.
        /// </summary>
        private const string SETTING_PROPERTY_USE_COLUMNS_INSTEAD_FRAME = "Use Columns Instead Frame";

        /// <summary>
        /// Is add page background checkbox.
        /// </summary>
        private const string SETTING_PROPERTY_ADD_IMAGE_AS_PAGE_BACKGROUND = "Add Image As PageBackground";

        /// <summary>
        /// XMLNODE_ITEMS.
        /// </summary>
        private const string XMLNODE_ITEMS = "Items";

        /// <summary>
        /// XMLNODE_ITEM.
        /// </summary>
        private const string XMLNODE_ITEM = "Item";

        /// <summary>
        /// XMLNODE_PROPERTY.
        /// </summary>
        private const string XMLNODE_PROPERTY = "property";

        /// <summary>
        /// XMLNODE_VALUE.
        /// </summary>
        private const string XMLNODE_VALUE = "value";

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Convert to OOXml settings data.
        /// </summary>
        /// <param name="i_convertType">The convert type.</param>
        /// <param name="i_xPathNavigable">The x path navigable.</param>
        /// <returns>CDtOOXmlSettingsData instance.</returns>
        public static CDtOOXmlSettingsData ConvertToOOXmlSettingsData(DtOOXmlConvertType i_convertType, IXPathNavigable i_xPathNavigable)
        {
            // Builds a view model from stored XML. Only an XmlElement is read. Any other
            // navigable, including null or a whole XmlDocument, skips parsing, and the view model
            // is built from a freshly constructed CDtOOXmlSettingXmlData.
            string METHOD_NAME = LOG_CLASS_NAME + "."
                + CIwLogger.GetMethodName("ConvertToOOXmlSettingsData");
            CDtOOXmlSettingsData o_settingsData = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_convertType, i_xPathNavigable);

                CDtOOXmlSettingXmlData xmlData = new CDtOOXmlSettingXmlData();
                // The "as" cast yields null rather than throwing, so a non-element input silently
                // means "no stored values" instead of an error.
                XmlElement xmlElement = i_xPathNavigable as XmlElement;
                if (xmlElement != null)
                {
                    // Every child must be an element carrying both attributes. A child without
                    // attributes, such as a whitespace or comment node, or one missing either
                    // attribute, fails on the dereference, and the catch below turns that into
                    // CDtOOXmlSettingException.
                    foreach (XmlNode xmlNode in xmlElement.ChildNodes)
                    {
                        XmlNode propertyAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                        XmlNode valueAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_VALUE);
                        //property
                        setProperty(propertyAttribute.Value, valueAttribute.Value, xmlData);
                    }
                }

                // Get setting data.
                o_settingsData = new CDtOOXmlSettingsData(xmlData, i_convertType);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any failure, including an Enum.Parse error from setProperty, is logged and
                // rethrown wrapped. The method name is the message and the original exception is
                // the inner one.
                throw new CDtOOXmlSettingException(CIwLogger.GetMethodName("ConvertToOOXmlSettingsData"), ex);
            }
            finally
            {
                // This runs on both success and failure. On failure it logs a null return, because
                // o_settingsData is only assigned after parsing succeeds.
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME, "Return = {0}", o_settingsData);
            }
            return o_settingsData;
        }

        /// <summary>
        /// Convert to xmlElement. This method refers to GUI MVVM value and stores it in XML.
        /// </summary>
        /// <param name="i_convertType">DtOOXmlConvertType.</param>
        /// <param name="i_settingsData">i_settingsData.</param>
        /// <param name="io_xPathNavigable">o_xPathNavigable.</param>
        /// <returns>If setting is updated return true.</returns>
        public static bool ConvertToXmlElement(DtOOXmlConvertType i_convertType, CDtOOXmlSettingsData i_settingsData, IXPathNavigable io_xPathNavigable)
        {
            // Writes UI values back into the existing Items element and reports whether anything
            // changed. The element is parsed first so that comparison is against what is stored,
            // not against defaults. If nothing differs, the XML is left exactly as it was.
            string METHOD_NAME = LOG_CLASS_NAME + "."
                + CIwLogger.GetMethodName("ConvertToXmlElement");
            bool isUpdated = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_convertType, i_settingsData, io_xPathNavigable);

                // Both checks throw inside the try, so callers receive them wrapped in
                // CDtOOXmlSettingException rather than as bare ArgumentNullException.
                if (i_settingsData == null)
                {
                    throw new ArgumentNullException("i_settingsData");
                }
                // Only an XmlElement is accepted here. Passing the XmlDocument prepared by
                // InitializeOOXmlSetting, rather than its Items element, lands in this null
                // branch.
                XmlElement xmlElement = io_xPathNavigable as XmlElement;
                if (xmlElement == null)
                {
                    throw new ArgumentNullException("io_xPathNavigable");
                }

                CDtOOXmlSettingXmlData xmlData = new CDtOOXmlSettingXmlData();
                // This fills xmlData with the stored values, so that isSaveSetting compares
                // against them and then overwrites the differing ones in place.
                foreach (XmlNode xmlNode in xmlElement.ChildNodes)
                {
                    XmlNode propertyAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                    XmlNode valueAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_VALUE);
                    //property
                    setProperty(propertyAttribute.Value, valueAttribute.Value, xmlData);
                }

                // Check whether data is update.
                isUpdated = isSaveSetting(i_settingsData, xmlData);

                // Past this point xmlData holds the merged values, meaning stored values with UI
                // changes applied. Everything below serialises xmlData, not the view model
                // directly.
                if (isUpdated)
                {
                    //root
                    XmlNode rootXmlNode = createRootNode(xmlElement, xmlData,i_convertType);

                    // UI Control Dictionary.
                    Dictionary<string, XmlNode> dictNodes = new Dictionary<string, XmlNode>();
                    // The detached root holds one freshly built Item per property relevant to the
                    // convert type. Keying by property name gives unique keys, because
                    // createRootNode adds each name once, so Add cannot collide.
                    foreach (XmlNode xmlNode in rootXmlNode.ChildNodes)
                    {
                        XmlNode propertyAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                        dictNodes.Add(propertyAttribute.Value, xmlNode);
                    }

                    // Existing children are updated in place, which keeps their position and any
                    // other attributes. A child whose property name getDataFromProperty does not
                    // recognise gets an empty-string value.
                    foreach (XmlNode xmlNode in xmlElement.ChildNodes)
                    {
                        XmlNode propertyAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                        XmlNode valueAttribute = xmlNode.Attributes.GetNamedItem(XMLNODE_VALUE);

                        valueAttribute.Value = getDataFromProperty(propertyAttribute.Value, xmlData);

                        // Properties already present in the element need no new node, so they are
                        // dropped from the candidate set.
                        if (dictNodes.ContainsKey(propertyAttribute.Value))
                        {
                            dictNodes.Remove(propertyAttribute.Value);
                        }
                    }

                    // Whatever is left is missing from the stored XML. For example, a Word
                    // conversion over an element holding only "Selected OCRLanguage" and "Skew
                    // Correction" leaves three entries, which are appended.
                    if (dictNodes.Count > 0)
                    {
                        // Remaining add to xmlElement from rootXmlNode, and remove from rootXmlNode.
                        foreach (XmlNode additionXmlNode in dictNodes.Values)
                        {
                            // The node belongs to the detached root, so it is detached from there
                            // before being appended under the stored element. Both share the same
                            // owner document, because createNode used it.
                            rootXmlNode.RemoveChild(additionXmlNode);
                            xmlElement.AppendChild(additionXmlNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The method name is the message and the original exception is kept as the inner
                // exception.
                throw new CDtOOXmlSettingException(CIwLogger.GetMethodName("ConvertToXmlElement"), ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME, "Return = {0} : Result1 = {1}", isUpdated, io_xPathNavigable);
            }
            return isUpdated;
        }

        /// <summary>
        /// Initialize OOXml Settings.
        /// </summary>
        /// <param name="i_folder">Setting file folder path.</param>
        /// <param name="io_xPathNavigable">IXPathNavigable.</param>
        public static void InitializeOOXmlSetting(string i_folder, IXPathNavigable io_xPathNavigable)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "."
                + CIwLogger.GetMethodName("InitializeOOXmlSetting");
            try
            {
                CDtDefines.Logger.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_folder, io_xPathNavigable);

                // Folder creation comes first and does not depend on the document. If i_folder is
                // null, Exists returns false and CreateDirectory throws ArgumentNullException,
                // which the ArgumentException handler below absorbs.
                if (!Directory.Exists(i_folder))
                {
                    // Create folder.
                    CDtDefines.Logger.LogComment(
                        15u,
                        "CreateDirectory:{0} at {1}",
                        i_folder, METHOD_NAME);

                    Directory.CreateDirectory(i_folder);
                }

                XmlDocument xmlDocument = io_xPathNavigable as XmlDocument;

                // Only a whole XmlDocument with no nodes at all gets an Items root. A document
                // that already has any node, or a non-document navigable, is left untouched.
                if (xmlDocument != null && !xmlDocument.HasChildNodes)
                {
                    xmlDocument.AppendChild(xmlDocument.CreateNode(XmlNodeType.Element, XMLNODE_ITEMS, null));
                }
            }
            catch (ArgumentException argumentEx)
            {
                // These four handlers log and swallow, so a path or permission problem never
                // reaches the caller. Any other exception type still propagates after the finally
                // logs the exit.
                CDtDefines.Logger.LogErrorException(argumentEx);
            }
            catch (IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
            }
            catch (NotSupportedException notSupportEx)
            {
                CDtDefines.Logger.LogErrorException(notSupportEx);
            }
            catch (UnauthorizedAccessException unAuthorizedEx)
            {
                CDtDefines.Logger.LogErrorException(unAuthorizedEx);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME);
            }

            return;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Create rootNode.
        /// </summary>
        /// <param name="i_element">XMLElement.</param>
        /// <param name="i_xmlData">i_xmlData.</param>
        /// <param name="i_convertType">Convert Array type.</param>
        /// <returns>XmlNode.</returns>
        private static XmlNode createRootNode(XmlElement i_element, CDtOOXmlSettingXmlData i_xmlData, DtOOXmlConvertType i_convertType)
        {
            // Builds a detached Items root from the owner document of the target element, holding
            // one Item per property, with values taken from xmlData. Nodes are never attached
            // here; ConvertToXmlElement moves the ones it needs.
            XmlNode rootXmlNode = i_element.OwnerDocument.CreateNode(XmlNodeType.Element, XMLNODE_ITEMS, null);
            XmlNode childXmlNode = createNode(SETTING_PROPERTY_SELECTED_OCRLANGUAGE, i_element, i_xmlData);
            rootXmlNode.AppendChild(childXmlNode);

            childXmlNode = createNode(SETTING_PROPERTY_ORIENTATION_CORRECTION, i_element, i_xmlData);
            rootXmlNode.AppendChild(childXmlNode);

            childXmlNode = createNode(SETTING_PROPERTY_SKEW_CORRECTION, i_element, i_xmlData);
            rootXmlNode.AppendChild(childXmlNode);

            // Only a Word conversion gets the two layout properties, so an Excel root has three
            // Items and a Word root has five.
            if (i_convertType == DtOOXmlConvertType.Word)
            {
                childXmlNode = createNode(SETTING_PROPERTY_USE_COLUMNS_INSTEAD_FRAME, i_element, i_xmlData);
                rootXmlNode.AppendChild(childXmlNode);

                childXmlNode = createNode(SETTING_PROPERTY_ADD_IMAGE_AS_PAGE_BACKGROUND, i_element, i_xmlData);
                rootXmlNode.AppendChild(childXmlNode);
            }
            return rootXmlNode;
        }

        /// <summary>
        /// Create XmlNode.
        /// </summary>
        /// <param name="i_nodeName">XMLNodeName.</param>
        /// <param name="i_xmlElement">i_xmlElement.</param>
        /// <param name="i_xmlData">i_xmlData.</param>
        /// <returns>XmlNode.</returns>
        private static XmlNode createNode(string i_nodeName, XmlElement i_xmlElement, CDtOOXmlSettingXmlData i_xmlData)
        {
            // Creates an Item element in the target's owner document, carrying the property name
            // and its current xmlData value as string attributes.
            XmlNode childXmlNode = i_xmlElement.OwnerDocument.CreateNode(XmlNodeType.Element, XMLNODE_ITEM, null);
            XmlAttribute xmlAttribute = i_xmlElement.OwnerDocument.CreateAttribute(XMLNODE_PROPERTY);
            xmlAttribute.Value = i_nodeName;
            childXmlNode.Attributes.Append(xmlAttribute);

            xmlAttribute = i_xmlElement.OwnerDocument.CreateAttribute(XMLNODE_VALUE);
            // The value string comes from the same conversion used when updating existing nodes,
            // so new and updated Items use identical text forms.
            xmlAttribute.Value = getDataFromProperty(i_nodeName, i_xmlData);
            childXmlNode.Attributes.Append(xmlAttribute);
            return childXmlNode;
        }

        /// <summary>
        /// Set the properties.
        /// </summary>
        /// <param name="i_nodeName">i_nodeName.</param>
        /// <param name="i_value">i_value.</param>
        /// <param name="io_xmlData">io_xmlData.</param>
        private static void setProperty(string i_nodeName, string i_value, CDtOOXmlSettingXmlData io_xmlData)
        {
            // Maps one stored property/value pair onto xmlData. Unknown property names fall
            // through the default case and are ignored.
            switch (i_nodeName)
            {
                case SETTING_PROPERTY_SELECTED_OCRLANGUAGE:
                    // Enum.Parse is case-sensitive here and throws ArgumentException on a name or
                    // number it cannot match. Unlike the Boolean cases, that failure propagates
                    // out of the caller.
                    io_xmlData.SelectedOCRLanguage = (DtOCRLanguage)Enum.Parse(typeof(DtOCRLanguage), i_value);
                    break;

                case SETTING_PROPERTY_ORIENTATION_CORRECTION:
                    bool isOrientationCorrection;

                    // bool.TryParse accepts "True" or "false" in any case. Any other text, for
                    // example "yes", falls back to false for this property.
                    if (!bool.TryParse(i_value, out isOrientationCorrection))
                    {
                        isOrientationCorrection = false;
                    }

                    io_xmlData.IsOrientationCorrection = isOrientationCorrection;
                    break;

                case SETTING_PROPERTY_SKEW_CORRECTION:
                    bool isSkewCorrection;

                    if (!bool.TryParse(i_value, out isSkewCorrection))
                    {
                        isSkewCorrection = false;
                    }

                    io_xmlData.IsSkewCorrection = isSkewCorrection;
                    break;
                case SETTING_PROPERTY_USE_COLUMNS_INSTEAD_FRAME:
                    bool isUseColumnsInsteadFrame;

                    if (!bool.TryParse(i_value, out isUseColumnsInsteadFrame))
                    {
                        // This property is the only one whose unparsable value falls back to true,
                        // so "yes" becomes true here but false for the other Boolean settings.
                        isUseColumnsInsteadFrame = true;
                    }

                    io_xmlData.IsUseColumnsInsteadFrame = isUseColumnsInsteadFrame;
                    break;
                case SETTING_PROPERTY_ADD_IMAGE_AS_PAGE_BACKGROUND:
                    bool isAddImageAsPageBackground;

                    if (!bool.TryParse(i_value, out isAddImageAsPageBackground))
                    {
                        isAddImageAsPageBackground = false;
                    }

                    io_xmlData.IsAddImageAsPageBackground = isAddImageAsPageBackground;
                    break;
                // Unrecognised properties leave xmlData unchanged, so they keep whatever value the
                // holder was constructed with.
                default:
                    break;
            }
        }

        /// <summary>
        /// Get data from properties.
        /// </summary>
        /// <param name="i_nodeName">i_nodeName.</param>
        /// <param name="i_xmlData">i_xmlData.</param>
        /// <returns>Properties name data.</returns>
        private static string getDataFromProperty(string i_nodeName, CDtOOXmlSettingXmlData i_xmlData)
        {
            // Returns the string stored in an Item's value attribute. Booleans become "True" or
            // "False", which setProperty reads back. Unknown property names return string.Empty.
            string outPropertyValue = string.Empty;
            try
            {
                switch (i_nodeName)
                {
                    case SETTING_PROPERTY_SELECTED_OCRLANGUAGE:
                        // Enum.GetName yields the constant's name, for example the text that
                        // Enum.Parse in setProperty converts back to the same value.
                        outPropertyValue = Enum.GetName(typeof(DtOCRLanguage), i_xmlData.SelectedOCRLanguage);
                        break;
                    case SETTING_PROPERTY_ORIENTATION_CORRECTION:
                        outPropertyValue = i_xmlData.IsOrientationCorrection.ToString();
                        break;
                    case SETTING_PROPERTY_SKEW_CORRECTION:
                        outPropertyValue = i_xmlData.IsSkewCorrection.ToString();
                        break;
                    case SETTING_PROPERTY_USE_COLUMNS_INSTEAD_FRAME:
                        outPropertyValue = i_xmlData.IsUseColumnsInsteadFrame.ToString();
                        break;
                    case SETTING_PROPERTY_ADD_IMAGE_AS_PAGE_BACKGROUND:
                        outPropertyValue = i_xmlData.IsAddImageAsPageBackground.ToString();
                        break;
                    default:
                        break;
                }
            }
            catch (ArgumentNullException argumentNullEx)
            {
                // Only ArgumentNullException is caught. It is logged, and the method returns
                // whatever outPropertyValue held at that moment.
                CDtDefines.Logger.LogErrorException(argumentNullEx);
            }

            return outPropertyValue;
        }

        /// <summary>
        /// Setting data save.
        /// if different data, save data.
        /// </summary>
        /// <param name="i_settingsData">i_settingsData.</param>
        /// <param name="io_xmlData">io_xmlData.</param>
        /// <returns>bool value.</returns>
        private static bool isSaveSetting(CDtOOXmlSettingsData i_settingsData, CDtOOXmlSettingXmlData io_xmlData)
        {
            // Compares each of the five settings and copies every differing UI value into
            // io_xmlData, which the caller later serialises. All five are checked whatever the
            // convert type, so a change to a Word-only flag also counts for Excel.
            bool isDataSave = false;

            /// Selected OCRLanguage.
            #region Selected OCRLanguage

            if (io_xmlData.SelectedOCRLanguage != i_settingsData.SelectedOCRLanguage)
            {
                io_xmlData.SelectedOCRLanguage = i_settingsData.SelectedOCRLanguage;
                isDataSave = true;
            }

            #endregion

            /// Orientation Correction.
            #region Orientation Correction

            if (io_xmlData.IsOrientationCorrection != i_settingsData.IsOrientationCorrection)
            {
                io_xmlData.IsOrientationCorrection = i_settingsData.IsOrientationCorrection;
                isDataSave = true;
            }

            #endregion

            /// Skew Correction.
            #region Skew Correction

            if (io_xmlData.IsSkewCorrection != i_settingsData.IsSkewCorrection)
            {
                io_xmlData.IsSkewCorrection = i_settingsData.IsSkewCorrection;
                isDataSave = true;
            }

            #endregion

            /// Is use columns instead frame.
            #region Is use columns instead frame.

            if (io_xmlData.IsUseColumnsInsteadFrame != i_settingsData.IsUseColumnsInsteadFrame)
            {
                io_xmlData.IsUseColumnsInsteadFrame = i_settingsData.IsUseColumnsInsteadFrame;
                isDataSave = true;
            }

            #endregion

            /// Is add page background.
            #region Add page background checkbox

            if (io_xmlData.IsAddImageAsPageBackground != i_settingsData.IsAddImageAsPageBackground)
            {
                io_xmlData.IsAddImageAsPageBackground = i_settingsData.IsAddImageAsPageBackground;
                isDataSave = true;
            }

            #endregion

            // This is true when at least one setting differed. By then io_xmlData already carries
            // every UI value.
            return isDataSave;
        }
        #endregion
    }
}
