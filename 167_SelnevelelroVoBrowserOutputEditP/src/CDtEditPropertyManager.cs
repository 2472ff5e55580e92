/*
 * Maps the settings of a property-edit output icon between XML and CDtEditPropertyIconInfo, on top
 * of the shared icon handling in CDtOutputIconEditManager. CreateIcon reads basic XML and then
 * user XML into a new info object, pulling out the library path, edit type, action type and a list
 * of preset properties. AddIcon and EditIcon write the same fields back into a user element.
 * Preset properties travel as Property children of PresetProperties: createItemProperty builds
 * them on read, and setPropertyNode and setPropertyTypeAttribute write them out, with text-kind
 * and date flags held as attributes on each Type element. One shared instance is handed out
 * through GetInstance.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Output.EditProperty
{
    /// <summary>
    /// EditPropertyを実装するデータを管理するクラス
    /// </summary>
    public class CDtEditPropertyManager : CDtOutputIconEditManager
    {
        /// <summary>
        /// Shared instance, created on the first GetInstance call and returned on every later call.
        /// </summary>
        private static CDtEditPropertyManager s_editPropertyManager;

        /// <summary>
        /// Child element names under an icon's user element and under each Property element; on
        /// read they are matched with case-sensitive string equality.
        /// </summary>
        private const string OUTPUT_XMLNODE_LIBRARY_PATH = "LibraryPath";
        private const string OUTPUT_XMLNODE_EDIT_TYPE = "EditType";
        private const string OUTPUT_XMLNODE_ACTION = "ActionType";
        private const string OUTPUT_XMLNODE_PRESET_PROPERTIES = "PresetProperties";
        private const string OUTPUT_XMLNODE_PROPERTY = "Property";
        private const string OUTPUT_XMLNODE_PROPERTY_NAME = "Name";
        private const string OUTPUT_XMLNODE_PROPERTY_VALUE = "Value";
        private const string OUTPUT_XMLNODE_PROPERTY_TYPE = "Type";
        private const string OUTPUT_XMLNODE_PROPERTY_DISPLAY_NAME = "DisplayName";
        private const string OUTPUT_XMLNODE_PROPERTY_VISIBLE = "Visible";
        private const string OUTPUT_XMLNODE_PROPERTY_USER_EDITABLE = "UserEditable";
        private const string OUTPUT_XMLNODE_PROPERTY_SYSTEM_EDITABLE = "SystemEditable";
        private const string OUTPUT_XMLNODE_PROPERTY_REQUIRED = "Required";

        /// <summary>
        /// Attribute names on a Property's Type element: Multiple and Choice select the text kind
        /// of string properties, and DateOnly marks date properties.
        /// </summary>
        private const string OUTPUT_XMLATTR_PROPERTY_TYPE_MULTIPLE = "Multiple";
        private const string OUTPUT_XMLATTR_PROPERTY_TYPE_CHOICE = "Choice";
        private const string OUTPUT_XMLATTR_PROPERTY_TYPE_DATE_ONLY = "DateOnly";

        /// <summary>
        /// Private, so instances come only through GetInstance.
        /// </summary>
        private CDtEditPropertyManager()
        {
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CDtEditPropertyManager GetInstance()
        {
            if (null == s_editPropertyManager)
            {
                s_editPropertyManager = new CDtEditPropertyManager();
            }

            return s_editPropertyManager;
        }

        /// <summary>
        /// CDtOutputIconInfoを派生させたCDtEditPropertyIconInfoをUserXML情報から作成する
        /// </summary>
        /// <param name="i_basicXml">Icon情報のXML</param>
        /// <returns>CDtEditPropertyIconInfo</returns>
        public CDtEditPropertyIconInfo CreateIconInfo(IXPathNavigable i_basicXml)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                CDtEditPropertyIconInfo info = new CDtEditPropertyIconInfo();

                // Only the basic XML is read, so library path, edit type, action type and preset
                // properties keep whatever the new info object starts with.
                SetBasicIconInfoFromXml(info, i_basicXml);

                return info;
            }
            finally
            {
                // Sits in finally, so the end of the call is logged even when
                // SetBasicIconInfoFromXml throws.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// CDtOutputIconInfoを派生させたCDtEditPropertyIconInfoをUserXML情報から作成する
        /// </summary>
        /// <param name="userNavi">Icon情報のXML</param>
        /// <param name="basicNavi">基底XML情報ナビゲーター</param>
        /// <returns>CDtEditPropertyIconInfo</returns>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            CDtEditPropertyIconInfo info = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Only an XmlElement can be walked for children; any other navigator, including
                // null, gives a null result and no info is built.
                XmlElement target = userNavi as XmlElement;
                if (null == target)
                {
                    return null;
                }

                info = new CDtEditPropertyIconInfo();
                // Basic XML is applied first and user XML second, so for any field both of them
                // set, the user value is the one left in info.
                SetBasicIconInfoFromXml(info, basicNavi);
                SetBasicIconInfoFromXml(info, userNavi);

                if (target.HasChildNodes)
                {
                    // Children with other names are ignored, and element order does not matter,
                    // except that repeated PresetProperties elements add to the same list.
                    foreach (XmlNode node in target.ChildNodes)
                    {
                        if (node.Name.Equals(OUTPUT_XMLNODE_LIBRARY_PATH))
                        {
                            // Only a text first child counts; an empty element, or one starting
                            // with a comment or CDATA section, leaves LibraryPath unchanged.
                            if (node.FirstChild is XmlText)
                            {
                                XmlText libraryPathData = node.FirstChild as XmlText;
                                info.LibraryPath = libraryPathData.Data;
                            }
                        }
                        else if (node.Name.Equals(OUTPUT_XMLNODE_EDIT_TYPE))
                        {
                            if (node.FirstChild is XmlText)
                            {
                                XmlText pdfMetaDataSourceTypeData = node.FirstChild as XmlText;
                                DtPropertyEditType sourceType = DtPropertyEditType.NotInputDialogAndUpdate;
                                // This Enum.TryParse overload is case-sensitive and also accepts
                                // numeric strings; on failure, for example with text such as
                                // "Foo", info.EditType keeps its earlier value.
                                if (System.Enum.TryParse(pdfMetaDataSourceTypeData.Data, out sourceType))
                                {
                                    info.EditType = sourceType;
                                }
                            }
                        }
                        else if (node.Name.Equals(OUTPUT_XMLNODE_PRESET_PROPERTIES))
                        {
                            if (node.HasChildNodes)
                            {
                                // Parsed properties are appended to info.PresetProperties rather
                                // than replacing its contents.
                                setPropertiesToIconInfo(info, node);
                            }
                        }
                        else if (node.Name.Equals(OUTPUT_XMLNODE_ACTION))
                        {
                            if (node.HasChildNodes)
                            {
                                // The first child is taken as text and parsed under the same rules
                                // as EditType, so a failed parse leaves ActionType unchanged.
                                XmlText actionData = node.FirstChild as XmlText;
                                DtActionType actionType = DtActionType.None;
                                if (System.Enum.TryParse(actionData.Data, out actionType))
                                {
                                    info.ActionType = actionType;
                                }
                            }
                        }
                    }
                }

                return info;
            }
            finally
            {
                // On the early return for a non-element, info is still null and is logged as the
                // return value.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", info);
            }
        }

        /// <summary>
        /// アイコン情報をXMLへ追加する
        /// </summary>
        /// <param name="addIconInfo">追加アイコン情報</param>
        /// <param name="userNavi">XMLナビゲーター</param>
        /// <param name="basicNavi">基底XML情報ナビゲーター</param>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", addIconInfo);

                XmlElement element = userNavi as XmlElement;
                CDtEditPropertyIconInfo target = addIconInfo as CDtEditPropertyIconInfo;
                // A wrong element type or info type writes nothing at all, not even the basic icon
                // fields.
                if (null == element || null == target)
                {
                    return;
                }

                // Shared icon fields and shortcut keys go first, then the edit-property fields;
                // EditType and ActionType are stored as enum names through ToString, which the
                // TryParse calls in CreateIcon read back.
                SetXmlFromBasicIconInfo(addIconInfo, element);
                SetXmlFromBasicIconShortcutKeyInfo(addIconInfo, element);

                SetNode(OUTPUT_XMLNODE_LIBRARY_PATH, target.LibraryPath, element);
                SetNode(OUTPUT_XMLNODE_EDIT_TYPE, target.EditType.ToString(), element);
                SetNode(OUTPUT_XMLNODE_ACTION, target.ActionType.ToString(), element);

                // Preset properties are written last; setPropertyNode replaces whatever list the
                // element already held.
                setPropertyNode(target, element);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アイコン情報をXMLへ編集する
        /// </summary>
        /// <param name="editIconInfo">編集情報</param>
        /// <param name="userNavi">XMLナビゲーター</param>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", editIconInfo);

                XmlElement element = userNavi as XmlElement;
                CDtEditPropertyIconInfo target = editIconInfo as CDtEditPropertyIconInfo;
                if (null == element || null == target)
                {
                    return;
                }

                // Same writes in the same order as AddIcon, so an edited icon ends up with the
                // same XML layout as an added one.
                SetXmlFromBasicIconInfo(editIconInfo, element);
                SetXmlFromBasicIconShortcutKeyInfo(editIconInfo, element);

                SetNode(OUTPUT_XMLNODE_LIBRARY_PATH, target.LibraryPath, element);
                SetNode(OUTPUT_XMLNODE_EDIT_TYPE, target.EditType.ToString(), element);
                SetNode(OUTPUT_XMLNODE_ACTION, target.ActionType.ToString(), element);

                setPropertyNode(target, element);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 情報が入っているXMLノード[PresetProperties]からプロパティ情報に設定します。
        /// </summary>
        /// <param name="o_iconInfo">対象iconinfo</param>
        /// <param name="i_propertiesNode">対象XMLノード</param>
        private static void setPropertiesToIconInfo(CDtEditPropertyIconInfo o_iconInfo, XmlNode i_propertiesNode)
        {
            // Only children named Property are converted, so comments or other elements inside
            // PresetProperties are skipped; the resulting list follows document order.
            foreach (XmlNode propertyNode in i_propertiesNode.ChildNodes)
            {
                if (propertyNode.Name.Equals(OUTPUT_XMLNODE_PROPERTY))
                {
                    CDtItemProperty property = createItemProperty(propertyNode);
                    if (null != property)
                    {
                        o_iconInfo.PresetProperties.Add(property);
                    }
                }
            }
        }

        /// <summary>
        /// XMLノード[Property]からCDtItemPropertyを作成する
        /// </summary>
        /// <param name="i_propertyNode">対象ノード</param>
        /// <returns>CDtItemProperty</returns>
        private static CDtItemProperty createItemProperty(XmlNode i_propertyNode)
        {
            // Every field is read through getNodeData, getBoolean or getBooleanAttribute, so a
            // missing child yields an empty string or false rather than an error.
            CDtItemProperty property = new CDtItemProperty();

            property.Item = getNodeData(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_NAME);

            string typeStr = getNodeData(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_TYPE);
            // Format has to be set before Value is converted below, because that conversion is
            // driven by it.
            property.Format = CDtBrowserConvertUtility.ConvertStringToType(typeStr);
            // DateOnly is read for any format, but setPropertyTypeAttribute writes it only for
            // DateTime, so other formats reload with false.
            property.DateOnly = getBooleanAttribute(i_propertyNode, OUTPUT_XMLATTR_PROPERTY_TYPE_DATE_ONLY);
            // TextType is set only for string properties; other formats keep the TextType a new
            // CDtItemProperty starts with.
            if (property.Format == typeof(string))
            {
                bool multiple = getBooleanAttribute(i_propertyNode, OUTPUT_XMLATTR_PROPERTY_TYPE_MULTIPLE);
                bool choice = getBooleanAttribute(i_propertyNode, OUTPUT_XMLATTR_PROPERTY_TYPE_CHOICE);

                // Multiple takes priority: if both Multiple and Choice are true, the text type
                // becomes Note.
                if (multiple)
                {
                    property.TextType = DtTextType.Note;
                }
                else if (choice)
                {
                    // Example: Multiple="False" with Choice="True" gives List, which matches what
                    // setPropertyTypeAttribute writes for a List property.
                    property.TextType = DtTextType.List;
                }
                else
                {
                    property.TextType = DtTextType.String;
                }
            }

            string valueStr = getNodeData(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_VALUE);
            property.Value = CDtBrowserConvertUtility.ConvertStringToItemPropertyValue(valueStr, property.Format);

            property.DisplayName = getNodeData(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_DISPLAY_NAME);
            property.IsVisible = getBoolean(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_VISIBLE);
            property.IsUserEditable = getBoolean(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_USER_EDITABLE);
            property.IsSystemEditable = getBoolean(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_SYSTEM_EDITABLE);
            property.IsRequired = getBoolean(i_propertyNode, OUTPUT_XMLNODE_PROPERTY_REQUIRED);

            return property;
        }

        /// <summary>
        /// XMLノードからboolean型の値を取得する
        /// </summary>
        /// <param name="i_propertyNode">対象ノード</param>
        /// <param name="i_key">キー</param>
        /// <returns>取得値</returns>
        private static bool getBoolean(XmlNode i_propertyNode, string i_key)
        {
            try
            {
                // Missing or empty text returns false without parsing; otherwise bool.Parse
                // accepts True or False in any letter case, with surrounding whitespace allowed,
                // which matches the invariant text written by setPropertyNode.
                string data = getNodeData(i_propertyNode, i_key);
                if (!string.IsNullOrEmpty(data))
                {
                    return bool.Parse(data);
                }
            }
            catch (FormatException e)
            {
                // Text such as "yes" throws FormatException, which is logged here and turned into
                // false.
                CDtDefines.Logger.LogErrorException(e);
            }

            return false;
        }

        /// <summary>
        /// XMLノードからboolean型の値を取得する
        /// </summary>
        /// <param name="i_propertyNode">対象ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>取得値</returns>
        private static bool getBooleanAttribute(XmlNode i_propertyNode, string i_attributeName)
        {
            // These flags live on the Type child element, not on the Property node itself.
            XmlElement typeElement = i_propertyNode.SelectSingleNode(OUTPUT_XMLNODE_PROPERTY_TYPE) as XmlElement;
            // Short-circuits to false when Type is missing or lacks the attribute; otherwise the
            // attribute text goes straight to bool.Parse.
            return typeElement != null && true == typeElement.HasAttribute(i_attributeName) && true == bool.Parse(typeElement.GetAttribute(i_attributeName));
        }

        /// <summary>
        /// XMLノードから文字列型の値を取得する
        /// </summary>
        /// <param name="i_propertyNode">対象ノード</param>
        /// <param name="i_key">キー</param>
        /// <returns>取得値</returns>
        private static string getNodeData(XmlNode i_propertyNode, string i_key)
        {
            // i_key is evaluated as an XPath relative to i_propertyNode, so a plain name selects
            // the first direct child with that name.
            XmlNode node = i_propertyNode.SelectSingleNode(i_key);
            // Only a text first child counts; an empty element, or one whose first child is a
            // CDATA section or comment, gives an empty string.
            if (node != null && node.FirstChild is XmlText)
            {
                return (node.FirstChild as XmlText).Data;
            }

            return string.Empty;
        }

        /// <summary>
        /// プロパティ情報をXMLノード[PresetProperties]へ設定します。
        /// </summary>
        /// <param name="i_iconInfo">対象iconinfo</param>
        /// <param name="o_userElement">対象XMLノード</param>
        private static void setPropertyNode(CDtEditPropertyIconInfo i_iconInfo, XmlElement o_userElement)
        {
            try
            {
                // The PresetProperties element comes from SetNode with empty text; if that returns
                // null, the error is logged and no properties are written.
                XmlNode propertyNode = SetNode(OUTPUT_XMLNODE_PRESET_PROPERTIES, string.Empty, o_userElement) as XmlNode;
                if (null == propertyNode)
                {
                    CDtDefines.Logger.LogError("propertyNode is null.");
                    return;
                }

                if (propertyNode.HasChildNodes)
                {
                    // XmlNode.RemoveAll drops all children and, on an element, its attributes too,
                    // so the list is rebuilt from scratch and any property removed from
                    // PresetProperties disappears from the XML.
                    propertyNode.RemoveAll();
                }

                // Properties are written in list order, which is the order setPropertiesToIconInfo
                // reads them back in.
                foreach (CDtItemProperty item in i_iconInfo.PresetProperties)
                {
                    // Each item gets its own Property element; if none is returned, the item is
                    // logged and skipped while the rest are still written.
                    XmlNode propertyItemNode = AppendNode(OUTPUT_XMLNODE_PROPERTY, null, propertyNode) as XmlNode;
                    if (null == propertyItemNode)
                    {
                        CDtDefines.Logger.LogError("propertyItemNode is null.");
                        continue;
                    }

                    SetNode(OUTPUT_XMLNODE_PROPERTY_NAME, item.Item, propertyItemNode);
                    SetNode(OUTPUT_XMLNODE_PROPERTY_VALUE, CDtBrowserConvertUtility.ConvertItemPropertyValueToString(item.Value), propertyItemNode);
                    // The Type text is Format.ToString(), the full type name such as
                    // System.String, and setPropertyTypeAttribute then adds its attributes.
                    XmlElement typeElement = SetNode(OUTPUT_XMLNODE_PROPERTY_TYPE, item.Format.ToString(), propertyItemNode) as XmlElement;
                    setPropertyTypeAttribute(item, typeElement);
                    SetNode(OUTPUT_XMLNODE_PROPERTY_DISPLAY_NAME, item.DisplayName, propertyItemNode);
                    // Flags are written as invariant True/False text so that getBoolean can parse
                    // them back.
                    SetNode(OUTPUT_XMLNODE_PROPERTY_VISIBLE, item.IsVisible.ToString(CultureInfo.InvariantCulture), propertyItemNode);
                    SetNode(OUTPUT_XMLNODE_PROPERTY_USER_EDITABLE, item.IsUserEditable.ToString(CultureInfo.InvariantCulture), propertyItemNode);
                    SetNode(OUTPUT_XMLNODE_PROPERTY_SYSTEM_EDITABLE, item.IsSystemEditable.ToString(CultureInfo.InvariantCulture), propertyItemNode);
                    SetNode(OUTPUT_XMLNODE_PROPERTY_REQUIRED, item.IsRequired.ToString(CultureInfo.InvariantCulture), propertyItemNode);
                }
            }
            catch (XmlException e)
            {
                // An XML or argument error ends the loop, and Property elements written before it
                // stay in the document.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// タイプ要素に属性を設定します。
        /// </summary>
        /// <param name="i_property">対象プロパティ</param>
        /// <param name="o_typeElement">対象ノード</param>
        private static void setPropertyTypeAttribute(CDtItemProperty i_property, XmlElement o_typeElement)
        {
            // Nothing is written when either argument is null, for example when the Type node
            // returned by SetNode is not an XmlElement.
            if (null == o_typeElement || null == i_property)
            {
                return;
            }

            // Both flags are written for strings: Note gives Multiple=True and Choice=False, List
            // gives Multiple=False and Choice=True, and String gives both False.
            if (i_property.Format == typeof(string))
            {
                bool isMultiple = i_property.TextType.Equals(DtTextType.Note);
                o_typeElement.SetAttribute(OUTPUT_XMLATTR_PROPERTY_TYPE_MULTIPLE, isMultiple.ToString(CultureInfo.InvariantCulture));

                bool isChoice = i_property.TextType.Equals(DtTextType.List);
                o_typeElement.SetAttribute(OUTPUT_XMLATTR_PROPERTY_TYPE_CHOICE, isChoice.ToString(CultureInfo.InvariantCulture));
            }
            else if (i_property.Format == typeof(DateTime))
            {
                // Only DateTime properties carry DateOnly.
                o_typeElement.SetAttribute(OUTPUT_XMLATTR_PROPERTY_TYPE_DATE_ONLY, i_property.DateOnly.ToString(CultureInfo.InvariantCulture));
            }
            else if (i_property.Format == typeof(System.Drawing.Color))
            {
                // Color properties carry Multiple=False and nothing else; formats other than
                // string, DateTime and Color get no attributes.
                o_typeElement.SetAttribute(OUTPUT_XMLATTR_PROPERTY_TYPE_MULTIPLE, bool.FalseString);
            }
        }
    }
}
