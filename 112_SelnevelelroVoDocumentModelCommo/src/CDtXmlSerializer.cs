/*
 * Converts single values to and from self-describing XML elements and reads and writes whole XML
 * files. ToXml runs writeElement, which records the runtime type's assembly-qualified name in a
 * Type attribute and picks an encoding by type, recursing into Item, Key and Value children for
 * dictionaries and sequences. ToObject finds the named child, and readElement rebuilds the value
 * by resolving that attribute with findType and taking the matching branch. Scalars pass through
 * toText and fromText, so the text does not depend on the current culture. Open and Save hand file
 * work to CIwFile, while Read opens a plain stream over the file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 値とXML要素との相互変換、XMLファイルの読み書きを行うクラスです。
    /// </summary>
    /// <remarks>
    /// 値は <c>&lt;要素名 Type="型名"&gt;内容&lt;/要素名&gt;</c> として書き出し、Type 属性の型に復元します。
    /// 内容は、<see cref="IDtXmlSerializable"/> は SerializeXml の結果、byte[] は Base64、
    /// リスト・辞書は Item 要素(辞書は Key/Value 要素)の並び、それ以外は型コンバータの文字列(インバリアントカルチャ)です。
    /// null は Type 属性の無い空要素になり、null に復元します。
    /// </remarks>
    public static class CDtXmlSerializer
    {
        #region 定数

        /// <summary>
        /// These names form the stored format, and changing any of them changes how existing files
        /// decode; for example, an element without Type is read back as plain text.
        /// </summary>
        private const string XML_ATTRIBUTE_TYPE = "Type";
        private const string XML_ELEMENT_ITEM = "Item";
        private const string XML_ELEMENT_KEY = "Key";
        private const string XML_ELEMENT_VALUE = "Value";

        #endregion

        #region public メソッド

        /// <summary>
        /// 値をXML要素の文字列に変換します。
        /// </summary>
        /// <param name="i_elementName">XML要素名</param>
        /// <param name="i_value">値</param>
        /// <returns>XML要素の文字列</returns>
        public static string ToXml(string i_elementName, object i_value)
        {
            // An empty name is rejected too, with ArgumentNullException, because XmlWriter cannot
            // start an element with no name.
            if (string.IsNullOrEmpty(i_elementName))
            {
                throw new ArgumentNullException("i_elementName");
            }

            var builder = new StringBuilder();
            // Fragment conformance lets the writer emit a lone element with no document around it
            // and no declaration. The strings can therefore be concatenated, as
            // CDtXmlSerializeHelper.Serialize does.
            var settings = new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                writeElement(writer, i_elementName, i_value);
            }
            return builder.ToString();
        }

        /// <summary>
        /// 子要素から値を復元します。
        /// </summary>
        /// <param name="i_parent">親ノード</param>
        /// <param name="i_elementName">子要素名</param>
        /// <returns>復元した値。子要素が無い場合、null を書き出した要素の場合は null</returns>
        public static object ToObject(XmlNode i_parent, string i_elementName)
        {
            XmlNode element = GetChild(i_parent, i_elementName);
            // A missing child and a child written for null both give null, so callers cannot tell
            // the two apart.
            return (element == null) ? null : readElement(element);
        }

        /// <summary>
        /// 指定した名前の子要素を取得します。
        /// </summary>
        /// <param name="i_parent">親ノード</param>
        /// <param name="i_elementName">子要素名</param>
        /// <returns>子要素。無い場合は null</returns>
        public static XmlNode GetChild(XmlNode i_parent, string i_elementName)
        {
            if (i_parent == null)
            {
                return null;
            }
            // Only direct element children are searched. Names compare ordinally, including any
            // prefix, and the first match wins if several share a name.
            return i_parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == i_elementName);
        }

        /// <summary>
        /// XMLファイルを読み込みます(読み込めたファイルはバックアップを残します)。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>ドキュメントノード。ファイルが無い場合は null</returns>
        public static XmlNode Open(string i_filePath)
        {
            return Open(i_filePath, true);
        }

        /// <summary>
        /// XMLファイルを読み込みます。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_codeCheck">true:読み込めたファイルをバックアップに残し、壊れたファイルはバックアップから復元する</param>
        /// <returns>ドキュメントノード。ファイルが無い場合は null</returns>
        public static XmlNode Open(string i_filePath, bool i_codeCheck)
        {
            // A missing file or empty path gives null rather than an exception, so callers must
            // check the result.
            if (string.IsNullOrEmpty(i_filePath) || !File.Exists(i_filePath))
            {
                return null;
            }

            XmlDocument document = new XmlDocument();
            CIwFile.Load(ref document, i_filePath, i_codeCheck);
            return document;
        }

        /// <summary>
        /// XMLファイルを先頭から順に読むリーダーを開きます。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_codeCheck">true:開く前にXMLとして読めるかを確かめ、読めたファイルをバックアップに残し、壊れたファイルはバックアップから復元する</param>
        /// <returns>ファイルのリーダー(呼び出し元で破棄する)</returns>
        public static XmlTextReader Read(string i_filePath, bool i_codeCheck)
        {
            if (i_codeCheck)
            {
                // The returned document is discarded; the call is made only for what CIwFile.Load
                // does with the check flag set, before the file is reopened as a stream.
                Open(i_filePath, true);
            }
            // File.OpenRead throws if the file is missing, even though Open above returns null
            // quietly in that case. The caller owns the returned reader and must dispose it to
            // release the file.
            return new XmlTextReader(File.OpenRead(i_filePath));
        }

        /// <summary>
        /// XML文字列をファイルに保存します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_xml">ルート要素1つからなるXML文字列</param>
        public static void Save(string i_filePath, string i_xml)
        {
            var document = new XmlDocument();
            // LoadXml throws XmlException unless the string is well-formed with exactly one root
            // element, so nothing is saved for bad input.
            document.LoadXml(i_xml);
            // A declaration already present in the input is kept as it is. Otherwise, a version
            // 1.0, UTF-8 declaration is put before the root.
            if (!(document.FirstChild is XmlDeclaration))
            {
                document.InsertBefore(document.CreateXmlDeclaration("1.0", "utf-8", null), document.DocumentElement);
            }
            CIwFile.Save(document, i_filePath);
        }

        /// <summary>
        /// 指定したルート要素で内容を囲み、ファイルに保存します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_rootElementName">ルート要素名</param>
        /// <param name="i_bodyXml">ルート要素の内容(XML文字列)</param>
        public static void Save(string i_filePath, string i_rootElementName, string i_bodyXml)
        {
            // For root "Settings" and body "<A/>", this saves "<Settings><A/></Settings>". The
            // body is inserted as raw markup, so it must already be well-formed content.
            Save(i_filePath, string.Format(CultureInfo.InvariantCulture, "<{0}>{1}</{0}>", i_rootElementName, i_bodyXml));
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 値をXML要素として書き出す
        /// </summary>
        private static void writeElement(XmlWriter io_writer, string i_elementName, object i_value)
        {
            io_writer.WriteStartElement(i_elementName);
            // A null value gets no Type attribute and no content, e.g. <Name />, which readElement
            // turns back into null.
            if (i_value != null)
            {
                Type type = i_value.GetType();
                io_writer.WriteAttributeString(XML_ATTRIBUTE_TYPE, type.AssemblyQualifiedName);

                // Branch order matters: string, byte[] and IDictionary all implement IEnumerable,
                // so they must be tested before the sequence branch. An IDtXmlSerializable uses
                // its own encoding even if it is also a collection.
                var serializable = i_value as IDtXmlSerializable;
                var dictionary = i_value as IDictionary;
                var list = i_value as IEnumerable;
                if (serializable != null)
                {
                    // The object's markup is written unescaped, so it must be well-formed content
                    // that its DeserializeXml can read back from this same element.
                    io_writer.WriteRaw(serializable.SerializeXml());
                }
                else if (i_value is byte[])
                {
                    byte[] data = (byte[])i_value;
                    io_writer.WriteBase64(data, 0, data.Length);
                }
                else if (i_value is string)
                {
                    io_writer.WriteString((string)i_value);
                }
                else if (dictionary != null)
                {
                    // Each entry becomes <Item><Key .../><Value .../></Item>. Keys and values each
                    // carry their own Type attribute, so mixed types survive the round trip.
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        io_writer.WriteStartElement(XML_ELEMENT_ITEM);
                        writeElement(io_writer, XML_ELEMENT_KEY, entry.Key);
                        writeElement(io_writer, XML_ELEMENT_VALUE, entry.Value);
                        io_writer.WriteEndElement();
                    }
                }
                else if (list != null)
                {
                    foreach (object item in list)
                    {
                        // Items recurse with their own Type attributes, so nested lists and null
                        // items round-trip.
                        writeElement(io_writer, XML_ELEMENT_ITEM, item);
                    }
                }
                else
                {
                    io_writer.WriteString(toText(i_value));
                }
            }
            io_writer.WriteEndElement();
        }

        /// <summary>
        /// XML要素から値を復元する
        /// </summary>
        private static object readElement(XmlNode i_element)
        {
            XmlAttribute typeAttribute = (i_element.Attributes != null) ? i_element.Attributes[XML_ATTRIBUTE_TYPE] : null;
            if (typeAttribute == null)
            {
                // 型の無い要素は、中身がある場合のみ文字列として扱う
                return string.IsNullOrEmpty(i_element.InnerText) ? null : i_element.InnerText;
            }

            // findType throws if the name cannot be resolved, so an unknown type stops the whole
            // read instead of yielding null.
            Type type = findType(typeAttribute.Value);
            if (typeof(IDtXmlSerializable).IsAssignableFrom(type))
            {
                // Passing true allows a non-public parameterless constructor, but the type must
                // still have one; the dictionary and list branches below rely on the same rule.
                var serializable = (IDtXmlSerializable)Activator.CreateInstance(type, true);
                serializable.DeserializeXml(i_element);
                return serializable;
            }
            if (type == typeof(byte[]))
            {
                return Convert.FromBase64String(i_element.InnerText);
            }
            if (type == typeof(string))
            {
                return i_element.InnerText;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type, true);
                foreach (XmlElement item in i_element.ChildNodes.OfType<XmlElement>().Where(e => e.Name == XML_ELEMENT_ITEM))
                {
                    dictionary.Add(ToObject(item, XML_ELEMENT_KEY), ToObject(item, XML_ELEMENT_VALUE));
                }
                return dictionary;
            }
            // Arrays also implement IList but cannot be created empty and then grown. They are
            // caught here, their items are counted first, and an array of the recorded element
            // type is filled by index.
            if (type.IsArray)
            {
                var items = i_element.ChildNodes.OfType<XmlElement>().Where(e => e.Name == XML_ELEMENT_ITEM).Select(readElement).ToList();
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    // SetValue throws if a restored item does not fit the element type, e.g. a
                    // null item in an int[].
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type, true);
                foreach (XmlElement item in i_element.ChildNodes.OfType<XmlElement>().Where(e => e.Name == XML_ELEMENT_ITEM))
                {
                    list.Add(readElement(item));
                }
                return list;
            }
            // Everything else, such as integers, enums and booleans, is parsed from the element
            // text by the same rules toText used to write it.
            return fromText(type, i_element.InnerText);
        }

        /// <summary>
        /// 値を文字列にする(インバリアントカルチャ)
        /// </summary>
        private static string toText(object i_value)
        {
            // double and float use XmlConvert, which writes round-trippable text with a point as
            // decimal separator and spells infinities as INF and -INF.
            if (i_value is double)
            {
                return XmlConvert.ToString((double)i_value);
            }
            if (i_value is float)
            {
                return XmlConvert.ToString((float)i_value);
            }
            if (i_value is DateTime)
            {
                // RoundtripKind keeps the DateTime's Kind: a UTC value is written with a Z suffix
                // and a local one with its offset, and fromText restores the same Kind.
                return XmlConvert.ToString((DateTime)i_value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            return TypeDescriptor.GetConverter(i_value.GetType()).ConvertToInvariantString(i_value);
        }

        /// <summary>
        /// 文字列から値を復元する(インバリアントカルチャ)
        /// </summary>
        private static object fromText(Type i_type, string i_text)
        {
            if (i_type == typeof(double))
            {
                return XmlConvert.ToDouble(i_text);
            }
            if (i_type == typeof(float))
            {
                return XmlConvert.ToSingle(i_text);
            }
            if (i_type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(i_text, XmlDateTimeSerializationMode.RoundtripKind);
            }
            return TypeDescriptor.GetConverter(i_type).ConvertFromInvariantString(i_text);
        }

        /// <summary>
        /// 型名から型を取得する。アセンブリのバージョンが異なる場合は読み込み済みのアセンブリから探す
        /// </summary>
        private static Type findType(string i_typeName)
        {
            // With throwOnError false, Type.GetType returns null instead of throwing when the
            // assembly-qualified name does not resolve exactly, for example when the assembly
            // version differs.
            Type type = Type.GetType(i_typeName, false);
            if (type == null)
            {
                // The fallback keeps only the text before the first comma, so "Ns.Foo, Asm,
                // Version=..." becomes "Ns.Foo". It then takes the first loaded assembly that
                // defines that name.
                string fullName = i_typeName.Split(',')[0].Trim();
                type = AppDomain.CurrentDomain.GetAssemblies()
                                .Select(a => a.GetType(fullName, false))
                                .FirstOrDefault(t => t != null);
            }
            if (type == null)
            {
                var ex = new XmlException(string.Format(CultureInfo.InvariantCulture, "Unknown type: {0}", i_typeName));
                CDtDefines.LOGGER.LogErrorException(ex);
                // The exception is logged before it is thrown, so the failure is recorded even if
                // a caller catches it.
                throw ex;
            }
            return type;
        }

        #endregion
    }
}
