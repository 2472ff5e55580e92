/*
 * Stores extended field attributes as attributes of one XML element kept as a string in an
 * element's Tag, so they travel with the element. WriteAttribute loads the current Tag XML, or
 * starts a fresh ExtendAttributes root when Tag is empty, sets one attribute named after the enum
 * member, and writes the whole XML back to Tag. ReadAttribute parses Tag the same way and passes
 * the stored text to readAttributeFromString to get a typed value. Tag must be null, empty or
 * valid XML; any other string makes LoadXml throw XmlException.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// フィールドのXAML要素の拡張属性処理。
    /// 拡張属性は要素の Tag に1つのXML要素(ExtendAttributes)の属性として保存するため、XAMLに書き出しても残る。
    /// </summary>
    public static class CDtXamlExtend
    {
        /// <summary>
        /// 拡張属性を保存する要素名
        /// </summary>
        private const string ELEMENT_NAME = "ExtendAttributes";

        /// <summary>
        /// 拡張属性読み込み処理
        /// </summary>
        /// <param name="i_element">XAML要素(FrameworkElement または FrameworkContentElement)</param>
        /// <param name="i_attributeType">拡張属性種別</param>
        /// <returns>属性値(属性が無い場合は null)</returns>
        public static object ReadAttribute(this DependencyObject i_element, ExtendAttributes i_attributeType)
        {
            object returnObj = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_element, i_attributeType);
                // A Tag holding a non-string object yields null through "as", so it counts as
                // having no attributes.
                string tagStr = i_element.GetValue(FrameworkElement.TagProperty) as string;
                if (string.IsNullOrEmpty(tagStr))
                {
                    // The finally block still runs on this early return and logs a null result.
                    return null;
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(tagStr);
                // The lookup uses the enum member's name, e.g. IsBold reads the "IsBold"
                // attribute, and the root element's name is not checked.
                XmlAttribute att = doc.DocumentElement.Attributes[i_attributeType.ToString()];
                if (att != null)
                {
                    // Only a present attribute is converted; a missing one leaves returnObj null,
                    // so callers can't tell "absent" from a stored null.
                    returnObj = readAttributeFromString(i_attributeType, att.Value);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", returnObj);
            }
            return returnObj;
        }

        /// <summary>
        /// 拡張属性書き込み処理(同じ種別の属性は置き換える)
        /// </summary>
        /// <param name="i_element">XAML要素(FrameworkElement または FrameworkContentElement)</param>
        /// <param name="i_attributeType">拡張属性種別</param>
        /// <param name="i_settingData">属性値</param>
        public static void WriteAttribute(this DependencyObject i_element, ExtendAttributes i_attributeType, object i_settingData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_element, i_attributeType, i_settingData);
                XmlDocument doc = new XmlDocument();
                string tagStr = i_element.GetValue(FrameworkElement.TagProperty) as string;
                if (string.IsNullOrEmpty(tagStr))
                {
                    // A fresh root is needed because SetAttribute below requires a
                    // DocumentElement.
                    doc.AppendChild(doc.CreateElement(ELEMENT_NAME));
                }
                else
                {
                    // Loading the existing XML keeps the other attribute types, so writing one
                    // type replaces only that attribute.
                    doc.LoadXml(tagStr);
                }

                // 列挙値は名前、bool は True/False、色は #AARRGGBB の形で保存する
                doc.DocumentElement.SetAttribute(i_attributeType.ToString(), Convert.ToString(i_settingData, CultureInfo.InvariantCulture));
                // The Tag becomes, e.g., <ExtendAttributes IsBold="True" />. A null value becomes
                // an empty attribute, which Convert.ToBoolean rejects with FormatException on
                // read.
                i_element.SetValue(FrameworkElement.TagProperty, doc.OuterXml);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 拡張属性読み込み(文字列変換部)処理
        /// </summary>
        /// <param name="i_attributeType">拡張属性種別</param>
        /// <param name="i_value">文字列の属性値</param>
        /// <returns>変換後の属性値</returns>
        private static object readAttributeFromString(ExtendAttributes i_attributeType, string i_value)
        {
            switch (i_attributeType)
            {
                case ExtendAttributes.IsBold:
                case ExtendAttributes.IsItalic:
                    // Convert.ToBoolean accepts "True"/"False" in any letter case and throws
                    // FormatException for other text.
                    return Convert.ToBoolean(i_value, CultureInfo.InvariantCulture);
                case ExtendAttributes.FrameStyle:
                case ExtendAttributes.LineStyle:
                    // Enum.Parse matches member names case-sensitively here and throws
                    // ArgumentException for an unknown name.
                    return Enum.Parse(typeof(DtLineTypes), i_value);
                default:
                    // Other types come back as the raw stored string, so the caller converts them
                    // itself.
                    return i_value;
            }
        }
    }
}
