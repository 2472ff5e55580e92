/*
 * Stores typed extension attributes for annotation elements inside their Tag, which holds the
 * serialized XML of one element such as ExtendAttributes. Each call parses Tag and works on the
 * root element's attributes named after an ExtendAttributes value. Writes and removals then store
 * the re-serialized XML back into Tag, and nothing is cached between calls. WriteAttribute turns
 * values into strings and ReadAttribute parses them back according to the attribute kind, so the
 * two must agree on format. Tag must be null or a string of well-formed XML, because the casts and
 * LoadXml throw otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
#pragma warning disable 1591
    /// <summary>XAML注記オブジェクト拡張処理</summary>
    public sealed class CDtXamlExtend
    {
        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private CDtXamlExtend()
        {
        }

        #region プロパティ

        /// <summary>XAMLのバージョン</summary>
        public static double XamlVersion
        {
            // Fixed at 2.0. WriteAttribute stores it as 2 under the invariant culture, and
            // ReadAttribute parses that back to 2.0.
            get { return 2.0; }
        }

        #endregion プロパティ

        #region パブリックメソッド

        /// <summary>注記オブジェクト拡張属性読み込み処理</summary>
        /// <param name="annotation">注記オブジェクト</param>
        /// <param name="attributeType">注記オブジェクト拡張属性種別</param>
        /// <returns>属性値</returns>
        public static object ReadAttribute(FrameworkElement annotation, ExtendAttributes attributeType)
        {
            // A null Tag means the element has no extension attributes at all; a Tag that is not a
            // string throws at the cast below.
            if (annotation.Tag == null)
            {
                // Tag属性が無い場合は null を返す
                return null;
            }

            // TAG部の文字列を取り出す
            string extendAttribStr = (string)annotation.Tag;

            // 拡張属性文字列のXmlDocumentを作る ※ここに<ExtendAttributes>が含まれた状態で渡されてくることを想定
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(extendAttribStr);

            // XmlDocumentから属性Collectionを取り出す
            XmlAttributeCollection attributes = doc.DocumentElement.Attributes;

            // 指定された種類のAttributeを探す
            object returnObj = null;
            foreach (XmlAttribute att in attributes)
            {
                // Names are compared exactly, so the attribute must be spelled like the enum
                // member, e.g. IsLock.
                if (att.Name == attributeType.ToString())
                {
                    // 属性部をオブジェクト化する
                    returnObj = readAttributeFromString(attributeType, att.Value);
                    break;
                }
            }

            // 戻り値を返す(nullの場合もある)
            return returnObj;
        }

        /// <summary>注記オブジェクト拡張属性書き込み処理</summary>
        /// <param name="annotation">注記オブジェクト</param>
        /// <param name="attributeType">注記オブジェクト拡張属性種別</param>
        /// <param name="settingData">属性値</param>
        /// <remarks>既存のAttributeは常に削除して、新しいものを追加する。
        /// </remarks>
        public static void WriteAttribute(FrameworkElement annotation, ExtendAttributes attributeType, object settingData)
        {
            // Parses Tag, or starts an empty ExtendAttributes element, and converts settingData to
            // text by its exact runtime type. It then replaces any attribute of the same name and
            // writes the XML back to Tag. Removing before appending leaves a single copy and moves
            // it to the end: writing IsLock true into ExtendAttributes with Type="TextMemo"
            // IsLock="False" gives Type="TextMemo" IsLock="True".
            XmlDocument annotationTagDoc = new XmlDocument();

            // TAG部の文字列からXMLDocumentを作る
            XmlAttribute tagAttributte;

            // A new root named ExtendAttributes is made only when Tag is null; an existing Tag
            // keeps whatever root element it already has.
            if (annotation.Tag == null)
            {
                // もし属性がなかったら、空のExtendAttributesを作る
                XmlNode extAtrib = annotationTagDoc.CreateElement("ExtendAttributes");
                annotationTagDoc.AppendChild(extAtrib);
            }
            else
            {
                // TAG部の文字列を取り出す
                string tagStr = (string)annotation.Tag;
                annotationTagDoc.LoadXml(tagStr);
            }

            // 新しいAttributeを作る
            tagAttributte = annotationTagDoc.CreateAttribute(attributeType.ToString());

            // オブジェクトをstringに変換する
            if (settingData.GetType() == typeof(double))
            {
                double temp = (double)settingData;
                // Doubles use the invariant culture to match readAttributeFromString, so 10.5 is
                // stored as 10.5 whatever the current culture.
                tagAttributte.Value = temp.ToString(CultureInfo.InvariantCulture);
            }
            else if (settingData.GetType() == typeof(bool))
            {
                bool temp = (bool)settingData;
                // bool.ToString gives True or False, which Convert.ToBoolean accepts on read.
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(AnnotationTypes))
            {
                AnnotationTypes temp = (AnnotationTypes)settingData;
                // Enum values are stored by member name, the form Enum.Parse expects when reading
                // back.
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(LineTypes))
            {
                LineTypes temp = (LineTypes)settingData;
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(LineEndTypes))
            {
                LineEndTypes temp = (LineEndTypes)settingData;
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(LineStrokeThicknesses))
            {
                LineStrokeThicknesses temp = (LineStrokeThicknesses)settingData;
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(StampBoxTypes))
            {
                StampBoxTypes temp = (StampBoxTypes)settingData;
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(string))
            {
                // Strings are stored unchanged; XmlDocument escapes them when Tag is serialized.
                tagAttributte.Value = (string)settingData;
            }
            else if (settingData.GetType() == typeof(LineStartPosition))
            {
                LineStartPosition temp = (LineStartPosition)settingData;
                tagAttributte.Value = temp.ToString();
            }
            else if (settingData.GetType() == typeof(TextMemoType))
            {
                // TextMemoType is the last recognised type. A value of any other type leaves the
                // new attribute with an empty value, which is still written below and replaces any
                // old value.
                TextMemoType temp = (TextMemoType)settingData;
                tagAttributte.Value = temp.ToString();
            }

            // 同名のAttributeがあったら先に消しておく
            annotationTagDoc.DocumentElement.Attributes.RemoveNamedItem(attributeType.ToString());

            // Attributeを付け足す
            annotationTagDoc.DocumentElement.Attributes.Append(tagAttributte);

            // Tag部にセットする
            annotation.Tag = annotationTagDoc.OuterXml;
        }

        /// <summary>注記オブジェクト拡張属性削除処理</summary>
        /// <param name="annotation">注記オブジェクト</param>
        /// <param name="attributeType">注記オブジェクト拡張属性種別</param>
        public static void RemoveAttributes(FrameworkElement annotation, ExtendAttributes attributeType)
        {
            // A null Tag stays null rather than being turned into an empty element.
            if (annotation.Tag == null)
            {
                // もし属性がなかったら何もしない
                return;
            }

            XmlDocument annotationTagDoc = new XmlDocument();

            // TAG部の文字列からXMLDocumentを作る
            string tagStr = (string)annotation.Tag;
            // Removing an attribute that is not present changes nothing, but Tag is still replaced
            // with the re-serialized XML.
            annotationTagDoc.LoadXml(tagStr);

            // 指定された属性を削除する
            annotationTagDoc.DocumentElement.Attributes.RemoveNamedItem(attributeType.ToString());

            // Tag部にセットする
            annotation.Tag = annotationTagDoc.OuterXml;
        }

        #endregion パブリックメソッド

        #region プライベートメソッド

        /// <summary>注記オブジェクト拡張属性読み込み(文字列変換部)処理</summary>
        /// <param name="attributeType">注記オブジェクト拡張属性種別</param>
        /// <param name="value">string型属性値</param>
        /// <returns>変換後属性値</returns>
        private static object readAttributeFromString(ExtendAttributes attributeType, string value)
        {
            object returnObj = null;

            // Kinds not listed in the switch yield null, just as ReadAttribute does when the
            // attribute is absent.
            switch (attributeType)
            {
                case ExtendAttributes.LineStartType:
                case ExtendAttributes.LineEndType:
                    // LineStartType and LineEndType share the LineEndTypes enum. Enum.Parse is
                    // case-sensitive here and throws ArgumentException for an unknown name.
                    returnObj = Enum.Parse(typeof(LineEndTypes), value);
                    break;

                case ExtendAttributes.LineStrokeThickness:
                    returnObj = Enum.Parse(typeof(LineStrokeThicknesses), value);
                    break;

                case ExtendAttributes.LineType:
                    returnObj = Enum.Parse(typeof(LineTypes), value);
                    break;

                case ExtendAttributes.FontSize:
                case ExtendAttributes.XamlVersion:
                    // Invariant culture matches the format WriteAttribute uses for doubles, e.g.
                    // 12.5 reads back as 12.5.
                    returnObj = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;

                case ExtendAttributes.IsSizeChange:
                case ExtendAttributes.IsLock:
                case ExtendAttributes.IsSelect:
                case ExtendAttributes.IsFocus:
                case ExtendAttributes.IsSignedSignature:
                case ExtendAttributes.IsBold:
                case ExtendAttributes.IsItalic:
                    // Accepts True or False in any letter case, as written by bool.ToString; any
                    // other text throws FormatException.
                    returnObj = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    break;

                case ExtendAttributes.Type:
                    // 未知の種別の場合は AnnotationTypes.None を返す。
                    try
                    {
                        returnObj = Enum.Parse(typeof(AnnotationTypes), value);
                    }
                    catch (ArgumentException)
                    {
                        returnObj = AnnotationTypes.None;
                    }
                    break;

                case ExtendAttributes.StampBoxType:
                    returnObj = Enum.Parse(typeof(StampBoxTypes), value);
                    break;

                case ExtendAttributes.StampID:
                case ExtendAttributes.SignatureID:
                case ExtendAttributes.SignatureName:
                case ExtendAttributes.SignatureDateInvested:
                case ExtendAttributes.Win32FontName:
                    // Identifier and name kinds are returned as the stored string, with no
                    // conversion.
                    returnObj = value;
                    break;

                case ExtendAttributes.LineStartPosition:
                    returnObj = Enum.Parse(typeof(LineStartPosition), value);
                    break;

                case ExtendAttributes.TextMemoType:
                    // 未知の種別の場合は TextMemoType.None を返す。
                    try
                    {
                        returnObj = Enum.Parse(typeof(TextMemoType), value);
                    }
                    catch (ArgumentException)
                    {
                        returnObj = TextMemoType.None;
                    }
                    break;

                case ExtendAttributes.LogonName:
                    returnObj = value;
                    break;

                case ExtendAttributes.IsAdjustMediaBoxOrigin:
                    // Parsed the same way as the other boolean flags above.
                    returnObj = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    break;
            }

            return returnObj;
        }

        #endregion プライベートメソッド
    }
#pragma warning restore 1591
}
