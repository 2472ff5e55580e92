/*
 * Copies a chosen set of an object's members to and from XML by name, using reflection to reach
 * the members and CDtXmlSerializer to encode each value. Each list entry pairs an XML element name
 * with a property or field name. Serialize emits one element per entry, in list order, and
 * concatenates them with no enclosing root. Deserialize looks each name up among the direct
 * children of the given element and writes the decoded value back. A name that matches neither a
 * property nor a field is logged and raised as MissingMemberException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// XML要素名とメンバ名の対応情報(<see cref="CDtXmlSerializeHelpInformation"/>)に従って、
    /// オブジェクトのメンバを <see cref="CDtXmlSerializer"/> でシリアライズ・デシリアライズするヘルパです。
    /// </summary>
    public static class CDtXmlSerializeHelper
    {
        /// <summary>
        /// メンバの検索対象(公開・非公開のインスタンスメンバ)
        /// </summary>
        private const BindingFlags MEMBER_BINDING_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// 対応情報のメンバをXML要素の並びにシリアライズします。
        /// </summary>
        /// <param name="i_target">シリアライズするオブジェクト</param>
        /// <param name="i_informationList">XML要素名とメンバ名の対応情報</param>
        /// <returns>XML要素の並びの文字列</returns>
        public static string Serialize(object i_target, IList<CDtXmlSerializeHelpInformation> i_informationList)
        {
            checkArguments(i_target, i_informationList);

            var builder = new StringBuilder();
            foreach (CDtXmlSerializeHelpInformation information in i_informationList)
            {
                // Each entry yields one self-contained element. For the pair ("Width", "m_width")
                // holding the int 10, the output gains <Width Type="...">10</Width>, where the
                // Type attribute holds the assembly-qualified name of Int32.
                builder.Append(CDtXmlSerializer.ToXml(information.XmlElementName, getMemberValue(i_target, information.MemberDataName)));
            }
            // The result has no root element, so it is a body rather than a document;
            // CDtXmlSerializer.Save(path, root, body) can wrap it into one.
            return builder.ToString();
        }

        /// <summary>
        /// XML要素から対応情報のメンバへデシリアライズします。要素が無いメンバは変更しません。
        /// </summary>
        /// <param name="i_element">デシリアライズ対象のXML要素</param>
        /// <param name="io_target">値を設定するオブジェクト</param>
        /// <param name="i_informationList">XML要素名とメンバ名の対応情報</param>
        public static void Deserialize(XmlNode i_element, object io_target, IList<CDtXmlSerializeHelpInformation> i_informationList)
        {
            if (i_element == null)
            {
                throw new ArgumentNullException("i_element");
            }
            checkArguments(io_target, i_informationList);

            foreach (CDtXmlSerializeHelpInformation information in i_informationList)
            {
                object value = CDtXmlSerializer.ToObject(i_element, information.XmlElementName);
                // A null result covers both a missing child element and one written for a null
                // value, so in either case the member keeps its current value rather than being
                // cleared.
                if (value != null)
                {
                    // The decoded value's runtime type comes from the element's Type attribute, so
                    // it must be assignable to the member or the reflection setter throws.
                    setMemberValue(io_target, information.MemberDataName, value);
                }
            }
        }

        /// <summary>
        /// 引数を検証する
        /// </summary>
        private static void checkArguments(object i_target, IList<CDtXmlSerializeHelpInformation> i_informationList)
        {
            if (i_target == null)
            {
                throw new ArgumentNullException("i_target");
            }
            if (i_informationList == null)
            {
                throw new ArgumentNullException("i_informationList");
            }
        }

        /// <summary>
        /// プロパティまたはフィールドの値を取得する
        /// </summary>
        private static object getMemberValue(object i_target, string i_memberName)
        {
            Type type = i_target.GetType();
            // A property with the given name wins over a field of the same name. Non-public
            // instance members are found too, but static ones are not.
            PropertyInfo property = type.GetProperty(i_memberName, MEMBER_BINDING_FLAGS);
            if (property != null)
            {
                return property.GetValue(i_target, null);
            }
            FieldInfo field = type.GetField(i_memberName, MEMBER_BINDING_FLAGS);
            if (field != null)
            {
                return field.GetValue(i_target);
            }
            // memberNotFound only builds and logs the exception; throwing it here lets the
            // compiler see that this path never returns a value.
            throw memberNotFound(type, i_memberName);
        }

        /// <summary>
        /// プロパティまたはフィールドに値を設定する
        /// </summary>
        private static void setMemberValue(object io_target, string i_memberName, object i_value)
        {
            Type type = io_target.GetType();
            PropertyInfo property = type.GetProperty(i_memberName, MEMBER_BINDING_FLAGS);
            if (property != null)
            {
                property.SetValue(io_target, i_value, null);
                return;
            }
            FieldInfo field = type.GetField(i_memberName, MEMBER_BINDING_FLAGS);
            if (field != null)
            {
                field.SetValue(io_target, i_value);
                return;
            }
            throw memberNotFound(type, i_memberName);
        }

        /// <summary>
        /// メンバが見つからない場合の例外を作成してログに出力する
        /// </summary>
        private static MissingMemberException memberNotFound(Type i_type, string i_memberName)
        {
            var ex = new MissingMemberException(i_type.FullName, i_memberName);
            CDtDefines.LOGGER.LogError(string.Format(CultureInfo.InvariantCulture, "{0}", ex.Message));
            return ex;
        }
    }
}
