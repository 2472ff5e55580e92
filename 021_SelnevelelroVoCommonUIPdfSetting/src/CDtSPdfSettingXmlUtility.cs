/*
 * Reads and writes the three searchable-PDF settings (OCR language, orientation correction and
 * skew correction) as Item elements under an Items element in settings.xml. Each Item carries a
 * property attribute and a value attribute. ConvertToSPdfSettingsData parses those attributes
 * through setProperty into a CDtSPdfSettingXmlData and builds a CDtSPdfSettingsData from it.
 * ConvertToXmlElement parses the same way, merges the dialog's values in with isSaveSetting,
 * writes the text back through getDataFromProperty and appends any Item elements that are missing.
 * InitializeSPdfSetting creates the settings folder and gives an empty document an Items root;
 * failures in the two converters are logged and rethrown as CDtPdfSettingException.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    /// <summary>
    /// This class manages SearchablePdf settings of PdfSettingDialog.
    /// </summary>
    public static class CDtSPdfSettingXmlUtility
    {
        #region [Const]

        /// <summary>
        /// A property name of selected OCR Language.
        /// </summary>
        private const string SETTING_PROPERTY_SELECTED_OCRLANGUAGE = "Selected OCRLanguage";

        /// <summary>
        /// A property name of orientation correction.
        /// </summary>
        private const string SETTING_PROPERTY_ORIENTATION_CORRECTION = "Orientation Correction";

        /// <summary>
        /// A property name of skew correction.
        /// </summary>
        private const string SETTING_PROPERTY_SKEW_CORRECTION = "Skew Correction";

        /// <summary>
        /// Xml node name of Items.
        /// </summary>
        private const string XMLNODE_ITEMS = "Items";

        /// <summary>
        /// Xml node name of Item.
        /// </summary>
        private const string XMLNODE_ITEM = "Item";

        /// <summary>
        /// Xml node name of property.
        /// </summary>
        private const string XMLNODE_PROPERTY = "property";

        /// <summary>
        /// Xml node name of value.
        /// </summary>
        private const string XMLNODE_VALUE = "value";

        #endregion

        #region [IDtSettingDialogXmlUtility member methods]

        /// <summary>
        /// Convert XmlElement to CDtSPdfSettingsData.
        /// </summary>
        /// <param name="i_convertType">Convert type of searchable PDF.</param>
        /// <param name="i_xPathNavigable">A node of Gui in settings.xml.</param>
        /// <returns>An instance of CDtSPdfSettingsData.</returns>
        public static CDtSPdfSettingsData ConvertToSPdfSettingsData(DtSPdfConvertType i_convertType, System.Xml.XPath.IXPathNavigable i_xPathNavigable)
        {
            // Stays null if anything below throws, so the finally block then logs a null return
            // value.
            CDtSPdfSettingsData settingsData = null;

            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                                                            "Argument1 = {0}", new object[] { i_xPathNavigable });

                // Starts from the defaults of a fresh CDtSPdfSettingXmlData, so any property
                // absent from the XML keeps its default.
                CDtSPdfSettingXmlData xmlData = new CDtSPdfSettingXmlData();
                // Anything that is not an XmlElement, including null, skips parsing and yields
                // settings built only from defaults.
                System.Xml.XmlElement element = i_xPathNavigable as System.Xml.XmlElement;
                if (element != null)
                {
                    foreach (System.Xml.XmlNode node in element.ChildNodes)
                    {
                        // Every child node is treated as an Item. A child without a property or
                        // value attribute, or a non-element child whose Attributes is null, throws
                        // here or on the setProperty call, and that exception is wrapped below.
                        System.Xml.XmlNode property = node.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                        System.Xml.XmlNode value = node.Attributes.GetNamedItem(XMLNODE_VALUE);

                        // setProperty ignores unknown property names, but an OCR language text
                        // that is not an exact enum member name makes Enum.Parse throw.
                        setProperty(property.Value, value.Value, xmlData);
                    }
                }

                settingsData = new CDtSPdfSettingsData(xmlData, i_convertType);
            }
            catch (Exception ex)
            {
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
                // Every failure, including the parse errors above, reaches callers as
                // CDtPdfSettingException with the original exception as its inner exception.
                throw new CDtPdfSettingException(iW.Common.Library.Log.CIwLogger.GetMethodName(), ex);
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd(typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                                                          "Return = {0}", new object[] { settingsData });
            }

            return settingsData;
        }

        /// <summary>
        /// Convert DtSettingsData to xmlElement.
        /// </summary>
        /// <param name="i_settingsData">An instance of DtSettingsData.</param>
        /// <param name="io_xPathNavigable">A node of Gui in settings.xml.</param>
        /// <returns>Has value changed?</returns>
        public static bool ConvertToXmlElement(CDtSPdfSettingsData i_settingsData, System.Xml.XPath.IXPathNavigable io_xPathNavigable)
        {
            bool result = false;

            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                                                            "Argument1 = {0} : Argument2 = {1}", new object[] { i_settingsData, io_xPathNavigable });

                // These checks throw inside the try, so callers receive them wrapped in
                // CDtPdfSettingException rather than as a bare ArgumentNullException.
                if (i_settingsData == null)
                {
                    throw new ArgumentNullException("i_settingsData");
                }

                System.Xml.XmlElement element = io_xPathNavigable as System.Xml.XmlElement;
                if (element == null)
                {
                    throw new ArgumentNullException("io_xPathNavigable");
                }

                // Reads what the XML currently holds, using the same parsing as
                // ConvertToSPdfSettingsData.
                CDtSPdfSettingXmlData oldXmlData = new CDtSPdfSettingXmlData();
                foreach (System.Xml.XmlNode node in element.ChildNodes)
                {
                    System.Xml.XmlNode property = node.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                    System.Xml.XmlNode value = node.Attributes.GetNamedItem(XMLNODE_VALUE);
                    setProperty(property.Value, value.Value, oldXmlData);
                }

                // isSaveSetting copies every differing value from i_settingsData into oldXmlData.
                // From here on oldXmlData therefore holds the values to write, not the old ones.
                result = isSaveSetting(i_settingsData, oldXmlData);


                // An empty element is populated even when nothing changed, and the method still
                // returns false in that case. Example: the first save into an empty Items element
                // writes all three Items and returns false if the dialog values equal the
                // defaults.
                if (result || (0 == element.ChildNodes.Count))
                {
                    // Builds a detached Items element holding one complete Item per known
                    // property. It serves only as a source for nodes that element is missing.
                    System.Xml.XmlNode root = createRootNode(element, oldXmlData);

                    // Maps each property name to its prepared Item. The keys are the three
                    // distinct constants, so Add cannot collide.
                    System.Collections.Generic.Dictionary<string, System.Xml.XmlNode> temp = new System.Collections.Generic.Dictionary<string, System.Xml.XmlNode>();
                    foreach (System.Xml.XmlNode current in root.ChildNodes)
                    {
                        System.Xml.XmlNode property = current.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                        temp.Add(property.Value, current);
                    }

                    foreach (System.Xml.XmlNode node in element.ChildNodes)
                    {
                        System.Xml.XmlNode property = node.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                        System.Xml.XmlNode value = node.Attributes.GetNamedItem(XMLNODE_VALUE);

                        // Overwrites each existing Item's value in place. For a property name that
                        // matches none of the three cases, getDataFromProperty returns an empty
                        // string, so that Item's value is cleared.
                        value.Value = getDataFromProperty(property.Value, oldXmlData);

                        // Whatever stays in temp after this loop has no Item in element yet.
                        if (temp.ContainsKey(property.Value))
                        {
                            temp.Remove(property.Value);
                        }
                    }

                    if (0 < temp.Count)
                    {
                        foreach (System.Xml.XmlNode item in temp.Values)
                        {
                            // Example: if element holds only Skew Correction, temp keeps the OCR
                            // language and orientation Items. Both are moved from the detached
                            // root into element, carrying the new values.
                            root.RemoveChild(item);
                            element.AppendChild(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
                throw new CDtPdfSettingException(iW.Common.Library.Log.CIwLogger.GetMethodName(), ex);
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd(typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                                                          "Return = {0} : Result1 = {1}", new object[] { result, io_xPathNavigable });
            }

            // True only when at least one of the three values differed from what the XML held.
            return result;
        }

        /// <summary>
        /// Initialize file.<br/>
        /// Create Directory and create xmlElement
        /// </summary>
        /// <param name="i_folder">folder name</param>
        /// <param name="io_xPathNavigable">xml document or xml element  which is settings.xml</param>
        public static void InitializeSPdfSetting(string i_folder, System.Xml.XPath.IXPathNavigable io_xPathNavigable)
        {
            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                                                            "Argument1 = {0} : Argument2 = {1}", new object[] { i_folder, io_xPathNavigable });
                // Directory.Exists returns false for a null or invalid path. CreateDirectory then
                // throws an ArgumentException-derived error, which is caught below.
                if (false == System.IO.Directory.Exists(i_folder))
                {
                    CDtPdfSettingCommon.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", new object[] { i_folder, typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName() });
                    System.IO.Directory.CreateDirectory(i_folder);
                }

                // Only an XmlDocument with no children gets a root; an XmlElement, or a document
                // that already has content, is left untouched.
                System.Xml.XmlDocument document = io_xPathNavigable as System.Xml.XmlDocument;
                if ((document != null) && (false == document.HasChildNodes))
                {
                    // The new Items root has no Item children. ConvertToXmlElement fills them in
                    // on its first call because the element is empty.
                    document.AppendChild(document.CreateNode(System.Xml.XmlNodeType.Element, XMLNODE_ITEMS, null));
                }
            }
            catch (ArgumentException ex)
            {
                // These four exception types are logged and swallowed, so the method returns
                // normally even if the folder was not created. Other exception types propagate
                // after the finally block logs.
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
            }
            catch (System.IO.IOException ex)
            {
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd(typeof(CDtSPdfSettingXmlUtility).Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region [private methodss]

        /// <summary>
        /// This method creates root node in settings.xml.
        /// </summary>
        /// <param name="i_element">parent element</param>
        /// <returns>created root node.</returns>
        private static System.Xml.XmlNode createRootNode(System.Xml.XmlElement i_element, CDtSPdfSettingXmlData i_xmlData)
        {
            // Created in the element's owner document so that its children can later be appended
            // to element; the root itself is never attached.
            System.Xml.XmlNode root = i_element.OwnerDocument.CreateNode(System.Xml.XmlNodeType.Element, XMLNODE_ITEMS, null);

            // Items are built in a fixed order: OCR language, then orientation correction, then
            // skew correction.
            System.Xml.XmlNode node = createNode(SETTING_PROPERTY_SELECTED_OCRLANGUAGE, i_element, i_xmlData);
            root.AppendChild(node);

            node = createNode(SETTING_PROPERTY_ORIENTATION_CORRECTION, i_element, i_xmlData);
            root.AppendChild(node);

            node = createNode(SETTING_PROPERTY_SKEW_CORRECTION, i_element, i_xmlData);
            root.AppendChild(node);

            return root;
        }

        /// <summary>
        /// This method creates node in settings.xml.
        /// </summary>
        /// <param name="i_nodeName">node name</param>
        /// <param name="i_xmlElement">parent element</param>
        /// <param name="i_xmlData">data of properties of pre-list</param>
        /// <returns>created node.</returns>
        private static System.Xml.XmlNode createNode(string i_nodeName, System.Xml.XmlElement i_xmlElement, CDtSPdfSettingXmlData i_xmlData)
        {
            System.Xml.XmlNode newNode = i_xmlElement.OwnerDocument.CreateNode(System.Xml.XmlNodeType.Element, XMLNODE_ITEM, null);

            System.Xml.XmlAttribute newNodeAttribute = i_xmlElement.OwnerDocument.CreateAttribute(XMLNODE_PROPERTY);
            newNodeAttribute.Value = i_nodeName;
            newNode.Attributes.Append(newNodeAttribute);

            newNodeAttribute = i_xmlElement.OwnerDocument.CreateAttribute(XMLNODE_VALUE);
            // The value text comes from the same formatting used when existing Items are updated,
            // so new and updated Items match.
            newNodeAttribute.Value = getDataFromProperty(i_nodeName, i_xmlData);
            newNode.Attributes.Append(newNodeAttribute);

            return newNode;
        }

        /// <summary>
        /// This method sets parameter in xmlData from xmlNode.
        /// </summary>
        /// <param name="i_nodeName">The name of node which should set.</param>
        /// <param name="i_value">The vlue of node which should set.</param>
        /// <param name="io_xmlData">The data which has properties of pre-list.</param>
        private static void setProperty(string i_nodeName, string i_value,
                                        CDtSPdfSettingXmlData io_xmlData)
        {
            switch (i_nodeName)
            {
                // Enum.Parse with ignoreCase false needs the exact member name, which is the form
                // getDataFromProperty writes; any other text throws.
                case SETTING_PROPERTY_SELECTED_OCRLANGUAGE:
                    io_xmlData.SelectedOCRLanguage = (elroVo.DocumentModel.Common.OutputSettings.DtOCRLanguage)Enum.Parse(typeof(elroVo.DocumentModel.Common.OutputSettings.DtOCRLanguage), i_value, false);
                    break;
                case SETTING_PROPERTY_ORIENTATION_CORRECTION:
                    bool isOrientationCorrection;
                    // Boolean.TryParse accepts "True" or "true" in any letter case. Anything else,
                    // such as "yes" or an empty string, becomes false instead of failing.
                    if (!(Boolean.TryParse(i_value, out isOrientationCorrection))) isOrientationCorrection = false;
                    io_xmlData.IsOrientationCorrection = isOrientationCorrection;
                    break;
                case SETTING_PROPERTY_SKEW_CORRECTION:
                    bool isSkewCorrection;
                    if (!(Boolean.TryParse(i_value, out isSkewCorrection))) isSkewCorrection = false;
                    io_xmlData.IsSkewCorrection = isSkewCorrection;
                    break;
            }
        }

        /// <summary>
        /// This method gets data from xmlData.
        /// </summary>
        /// <param name="i_nodeName">The name of property which should Binding external force.</param>
        /// <param name="i_xmlData">The data which has properties of pre-list.</param>
        /// <returns></returns>
        private static string getDataFromProperty(string i_nodeName,
                                                  CDtSPdfSettingXmlData i_xmlData)
        {
            // Stays empty for a property name that no case matches.
            string propertyValue = string.Empty;

            try
            {
                switch (i_nodeName)
                {
                    case SETTING_PROPERTY_SELECTED_OCRLANGUAGE:
                        // Enum.GetName gives null when SelectedOCRLanguage is not a defined
                        // member, and that null is returned as is.
                        propertyValue = System.Enum.GetName(typeof(elroVo.DocumentModel.Common.OutputSettings.DtOCRLanguage), i_xmlData.SelectedOCRLanguage);
                        break;
                    case SETTING_PROPERTY_ORIENTATION_CORRECTION:
                        // bool.ToString writes "True" or "False", which the TryParse in
                        // setProperty reads back.
                        propertyValue = i_xmlData.IsOrientationCorrection.ToString();
                        break;
                    case SETTING_PROPERTY_SKEW_CORRECTION:
                        propertyValue = i_xmlData.IsSkewCorrection.ToString();
                        break;
                }
            }
            catch (ArgumentNullException ex)
            {
                // An ArgumentNullException is only logged, and the method then returns the empty
                // string.
                CDtPdfSettingCommon.Logger.LogErrorException(ex);
            }

            return propertyValue;
        }

        /// <summary>
        /// Chehk change value of settings.
        /// </summary>
        /// <param name="i_settingsData">An instance of DtSettingsData.</param>
        /// <param name="io_xmlData">xmlData.</param>
        /// <returns>Has value changed?</returns>
        private static bool isSaveSetting(CDtSPdfSettingsData i_settingsData,
                                          CDtSPdfSettingXmlData io_xmlData)
        {
            // Each comparison below overwrites the field in io_xmlData, which is why the parameter
            // is named io_. All three fields are checked with no early return, so every difference
            // is copied.
            bool result = false;

            if (io_xmlData.SelectedOCRLanguage != i_settingsData.SelectedOCRLanguage)
            {
                io_xmlData.SelectedOCRLanguage = i_settingsData.SelectedOCRLanguage;
                result = true;
            }

            if (io_xmlData.IsOrientationCorrection != i_settingsData.IsOrientationCorrection)
            {
                io_xmlData.IsOrientationCorrection = i_settingsData.IsOrientationCorrection;
                result = true;
            }

            if (io_xmlData.IsSkewCorrection != i_settingsData.IsSkewCorrection)
            {
                io_xmlData.IsSkewCorrection = i_settingsData.IsSkewCorrection;
                result = true;
            }

            return result;
        }

        #endregion
    }
}
