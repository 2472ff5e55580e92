/*
 * Converts between the saved Word-setting XML and CDtWordSettingsData. The XML is an Items element
 * whose Item children each have a property attribute naming a setting and a value attribute
 * holding its text. Only "Selected OCRLanguage" is recognised. ConvertToWordSettingsData reads the
 * items into a CDtWordSettingXmlData and builds the settings object from it. ConvertToXmlElement
 * compares the current settings with the element's contents; when they differ or cannot be parsed,
 * it rewrites the values and appends any missing item. InitializeWordSetting creates the folder if
 * needed and gives an empty document an Items root.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Xml;
	using System.Xml.XPath;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// XML形式のセーブデータを扱うユーティリティクラス
	/// </summary>
	public static class CDtWordSettingXmlUtility
	{
        /// <summary>
        /// プロパティ名：OCR言語
        /// </summary>
		private const string SETTING_PROPERTY_SELECTED_OCRLANGUAGE = "Selected OCRLanguage";

        /// <summary>
        /// Word書き出しの設定 XML用タグ名
        /// </summary>
		private const string WORD_XMLNODE_ITEMS = "Items";

        /// <summary>
        /// Word書き出しの設定 XML用タグ名
        /// </summary>
		private const string WORD_XMLNODE_ITEM = "Item";

        /// <summary>
        /// Word書き出しの設定 XML用タグ名
        /// </summary>
		private const string WORD_XMLNODE_PROPERTY = "property";

        /// <summary>
        /// Word書き出しの設定 XML用タグ名
        /// </summary>
		private const string WORD_XMLNODE_VALUE = "value";

        #region "XML to Object"

        /// <summary>
        /// 入力されたXMLデーターをオブジェクトに変換する
        /// </summary>
        /// <param name="i_xPathNavigable">XMLデータのRootElement</param>
        /// <returns>変換されたId</returns>
        public static CDtWordSettingsData ConvertToWordSettingsData(IXPathNavigable i_xPathNavigable)
        {
            CDtDefines.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_xPathNavigable {0}",
                i_xPathNavigable);
            CDtWordSettingsData retVal = null;

            try
            {
                CDtWordSettingXmlData xmlData = new CDtWordSettingXmlData();

                // 引数確認
                XmlElement elem = i_xPathNavigable as XmlElement;
                // Anything that is not an XmlElement, including an XmlDocument or null, is
                // skipped. The result then comes from an empty data object, whose None language
                // makes the settings constructor fall back to the configured default.
                if (elem != null)
                {
                    // Item要素を取得する
                    foreach (XmlNode item in elem.ChildNodes)
                    {
                        // Node名と値を取得する
                        XmlNode propertyNode = item.Attributes.GetNamedItem(WORD_XMLNODE_PROPERTY);
                        // A child without either attribute gives a null node here. The Value read
                        // on the next line then throws, and that ends in the
                        // CDtWordSettingException below.
                        XmlNode valueNode = item.Attributes.GetNamedItem(WORD_XMLNODE_VALUE);

                        // プロパティに値設定
                        setProperty(propertyNode.Value, valueNode.Value, xmlData);
                    }
                }


                // For example, one Item with property "Selected OCRLanguage" and a valid member
                // name yields settings selecting that language. This holds only if the language
                // list from CDtOCRSettingsData contains it; otherwise the constructor's setter
                // throws.
                retVal = new CDtWordSettingsData(xmlData);
                return retVal;
            }
            catch (Exception ex)
            {
                // このエリアからスローされる例外は全てWordSettingExceptionとしてスロー
                CDtDefines.Logger.LogErrorException(ex);
                // Every exception from this method is wrapped, keeping the original as the inner
                // exception.
                throw new CDtWordSettingException("ConvertToWordSettingsData", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "resultData {0}",
                    retVal);
            }
        }
        #endregion

        #region "Object To XML"

        /// <summary>
        /// CDtWordSettingsDataを受取りXmlで保存する
        /// </summary>
        /// <param name="i_settingsData">CDtWordSettingsData</param>
        /// <param name="io_xPathNavigable">仕舞い先のXmlのRootElement</param>
        /// <returns>保存されているか</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static bool ConvertToXmlElement(CDtWordSettingsData i_settingsData, ref IXPathNavigable io_xPathNavigable)
        {
            CDtDefines.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_settingsData {0}, io_xPathNavigable {1}",
                i_settingsData,
                io_xPathNavigable);
            bool isSave = false;

            try
            {
                // 引数の確認
                var xmlElement = io_xPathNavigable as XmlElement;
                // A null argument or an XmlDocument both fail this cast and are reported as
                // ArgumentNullException. Callers must pass the Items element itself.
                if (xmlElement == null)
                {
                    throw new ArgumentNullException("io_xPathNavigable");
                }

                CDtWordSettingXmlData xmlData = new CDtWordSettingXmlData();
                // Records that the stored items could not be read, which forces a rewrite even
                // when the languages match.
                bool isConvertFail = false;

                // ファイル内容
                foreach (XmlNode child in xmlElement.ChildNodes)
                {
                    // ノード名からプロパティを取り出す
                    XmlNode propertyNode = child.Attributes.GetNamedItem(WORD_XMLNODE_PROPERTY);
                    XmlNode valueNode = child.Attributes.GetNamedItem(WORD_XMLNODE_VALUE);
                    try
                    {
                        // Reading Value on a missing attribute throws inside this inner try, so a
                        // malformed item counts as a conversion failure.
                        setProperty(propertyNode.Value, valueNode.Value, xmlData);
                    }
                    catch (Exception ex)
                    {
                        // ファイル内のノード名ミスなどで発生する
                        CDtDefines.Logger.LogErrorException(ex);
                        isConvertFail = true;
                        // Reading stops at the first unreadable item. The remaining items are not
                        // parsed.
                        break;
                    }
                }

                // Fileと設定値を比較する
                isSave = isSaveSetting(i_settingsData, xmlData);

                // isSaveSetting has just copied the current language into xmlData, so everything
                // written below reflects the current settings, not the file. A stored language
                // that differs from the current one gives true. Equal languages with a parse
                // failure still rewrite the element but return false.
                if (isSave || isConvertFail)
                {
                    // XmlRoot要素を作り直す
                    XmlNode rootNode = createRootNode(xmlElement, xmlData);

                    // CreateNodeで用意してあるのはRootNodeは、Items固定
                    // リスト要素に使われているRootNodeはItem1, Item2..なのでそれは不要
                    Dictionary<string, XmlNode> childList = new Dictionary<string, XmlNode>();
                    // rootNode is a detached Items element with one freshly built Item per known
                    // setting. It serves only as a source of nodes to append.
                    foreach (XmlNode child in rootNode.ChildNodes)
                    {
                        // ノード名からプロパティを取り出す
                        XmlNode propertyNode = child.Attributes.GetNamedItem(WORD_XMLNODE_PROPERTY);
                        // Keyed by property name; Add would throw if two templates carried the
                        // same name.
                        childList.Add(propertyNode.Value, child);
                    }

                    // 掃除済みのデータをXmlDocumentに登録
                    foreach (XmlNode child in xmlElement.ChildNodes)
                    {
                        // ノード名からプロパティを取り出す
                        XmlNode propertyNode = child.Attributes.GetNamedItem(WORD_XMLNODE_PROPERTY);
                        XmlNode valueNode = child.Attributes.GetNamedItem(WORD_XMLNODE_VALUE);
                        // Every existing item's value is replaced from xmlData. An item with an
                        // unrecognised property gets an empty string, since getDataFromProperty
                        // returns empty for unknown names.
                        valueNode.Value = getDataFromProperty(propertyNode.Value, xmlData);

                        // 追加済みならListから取り除く
                        if (childList.ContainsKey(propertyNode.Value))
                        {
                            // An existing item already covers this property, so its template is
                            // dropped and no duplicate is appended.
                            childList.Remove(propertyNode.Value);
                        }
                    }

                    // 残ったChildListを追加する
                    if (childList.Count > 0)
                    {
                        foreach (var listItem in childList.Values)
                        {
                            // Moves each remaining template from the detached root into the
                            // element. The nodes were created by the element's OwnerDocument, so
                            // they can be appended directly. An element with no items ends up
                            // holding the one new Item.
                            rootNode.RemoveChild(listItem);
                            xmlElement.AppendChild(listItem);
                        }
                    }
                }

                // The return value reports only whether the setting changed, not whether the
                // element was rewritten.
                return isSave;
            }
            catch (Exception ex)
            {
                // このエリアからスローされる例外は全てWordSettingExceptionとしてスロー
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtWordSettingException("ConvertToXmlElement", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "isSave {0}", isSave);
            }
        }

        /// <summary>
        /// Word書き出しの初期化を行います
        /// </summary>
        /// <param name="i_folder">書き出し先のフォルダ名</param>
        /// <param name="io_xPathNavigable">XMLデータのRootElement</param>
        public static void InitializeWordSetting(string i_folder, IXPathNavigable io_xPathNavigable)
        {
            // Failures in this method are logged rather than rethrown.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // フォルダの存在チェック(この処理でCraeteDirectoryExceptionは発行されない。)
                if (!Directory.Exists(i_folder))
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", i_folder, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(i_folder);
                }

                // XmlDocumentが空であることを確認して詰めていく
                XmlDocument xml = io_xPathNavigable as XmlDocument;
                // Only an XmlDocument with no nodes at all gets the Items root. A document that
                // already has content, such as an XML declaration, and any non-document argument
                // are left unchanged.
                if (xml != null && !xml.HasChildNodes)
                {
                    // ItemsNodeを詰める
                    xml.AppendChild(xml.CreateNode(XmlNodeType.Element, WORD_XMLNODE_ITEMS, null));
                }
            }
            catch (ArgumentException ex)
            {
                // An invalid path, I/O failure, unsupported path format or denied access is logged
                // and swallowed. The XML step is then skipped and the caller gets no signal. Other
                // exception types propagate.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// XmlElemntを生成する
        /// </summary>
        /// <param name="i_element">XmlElement</param>
        /// <param name="i_xmlData">CDtWordSettingXmlData</param>
        /// <returns>作ったXmlNode</returns>
        private static XmlNode createRootNode(XmlElement i_element, CDtWordSettingXmlData i_xmlData)
        {
            // Created in the element's document but not attached to it, so the tree is unchanged
            // until nodes are moved out of this root.
            XmlNode rootNode = i_element.OwnerDocument.CreateNode(XmlNodeType.Element, WORD_XMLNODE_ITEMS, null);

            // This is the only setting written. A new setting would also need branches in
            // setProperty and getDataFromProperty.
            XmlNode nodeType = createNodeWord(SETTING_PROPERTY_SELECTED_OCRLANGUAGE, i_element, i_xmlData);
            rootNode.AppendChild(nodeType);

            return rootNode;
        }

        /// <summary>
        /// XmlNodeを生成して返す
        /// </summary>
        /// <param name="i_nodeName">生成するNode名</param>
        /// <param name="i_xmlElement">XmlElement</param>
        /// <param name="i_xmlData">CDtWordSettingXmlData</param>
        /// <returns>生成したNode</returns>
        private static XmlNode createNodeWord(string i_nodeName, XmlElement i_xmlElement, CDtWordSettingXmlData i_xmlData)
        {
            // Builds an Item element with a property attribute holding the setting name and a
            // value attribute read from xmlData.
            XmlNode retVal = i_xmlElement.OwnerDocument.CreateNode(XmlNodeType.Element, WORD_XMLNODE_ITEM, null);

            XmlAttribute attribute = i_xmlElement.OwnerDocument.CreateAttribute(WORD_XMLNODE_PROPERTY);
            attribute.Value = i_nodeName;
            retVal.Attributes.Append(attribute);

            attribute = i_xmlElement.OwnerDocument.CreateAttribute(WORD_XMLNODE_VALUE);
            attribute.Value = getDataFromProperty(i_nodeName, i_xmlData);
            retVal.Attributes.Append(attribute);

            return retVal;
        }
        #endregion

        #region 関数


        /// <summary>
        /// ノード名からプロパティへ値をセットする
        /// </summary>
        /// <param name="i_nodeName">ノード名</param>
        /// <param name="i_value">値</param>
        /// <param name="io_xmlData">CDtWordSettingXmlData</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static void setProperty(string i_nodeName, string i_value, CDtWordSettingXmlData io_xmlData)
        {
            // The name comparison is exact and case-sensitive, and unknown names are silently
            // ignored.
            if (i_nodeName.Equals(SETTING_PROPERTY_SELECTED_OCRLANGUAGE))
            {
                // Enum.Parse accepts a member name or a numeric string. It throws
                // ArgumentException for anything else, including an empty string.
                io_xmlData.SelectedOCRLanguage = (DtOCRLanguage)Enum.Parse(typeof(DtOCRLanguage), i_value);
            }
        }
        #endregion

        #region Static関数

        /// <summary>
        /// プロパティから値を取得する。
        /// プロパティを認識できない場合、空を返す。
        /// また、取得されたデータの存在チェックは行わない
        /// </summary>
        /// <param name="i_nodeName">ノード名</param>
        /// <param name="i_xmlData">CDtWordSettingXmlData</param>
        /// <returns>抽出した値が返る</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static string getDataFromProperty(string i_nodeName, CDtWordSettingXmlData i_xmlData)
        {
            // Unknown names return an empty string.
            string retVal = string.Empty;

            try
            {
                if (i_nodeName.Equals(SETTING_PROPERTY_SELECTED_OCRLANGUAGE))
                {
                    // Enum.GetName returns null for a value that is not a defined member, so the
                    // result can be null.
                    retVal = Enum.GetName(typeof(DtOCRLanguage), i_xmlData.SelectedOCRLanguage);
                }
            }
            catch (ArgumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return retVal;
        }

        /// <summary>
        /// 値の入れ替えが必要であればtrueを返し、無ければfalseを返す
        /// </summary>
        /// <param name="i_wordSettingsData">CDtWordSettingsData</param>
        /// <param name="io_xmlData">CDtWordSettingXmlData</param>
        /// <returns>交換が必要であればtrue、無ければfalse</returns>
        private static bool isSaveSetting(CDtWordSettingsData i_wordSettingsData, CDtWordSettingXmlData io_xmlData)
        {
            // Besides comparing, this copies the current language into io_xmlData.
            // ConvertToXmlElement relies on that side effect to write current values.
            bool retVal = false;

            if (i_wordSettingsData.SelectedOCRLanguage != io_xmlData.SelectedOCRLanguage)
            {
                retVal = true;
            }

            // setして次回使えるようにする
            io_xmlData.SelectedOCRLanguage = i_wordSettingsData.SelectedOCRLanguage;

            return retVal;
        }
        #endregion
    }
}
