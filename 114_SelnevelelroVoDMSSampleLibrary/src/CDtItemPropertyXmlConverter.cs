/*
 * Turns an ItemProperty XML element into a CDtItemProperty that has no value yet, and converts
 * attribute strings into typed values for a target Type.
 * ConvertXmlElementToItemPropertyWithoutValue reads each attribute by the protected name
 * constants. It resolves the Type attribute through GetTypeFromTypeName, which tries Type.GetType,
 * then each loaded assembly, then a System.Drawing.Color fallback.
 * ConvertStringToItemPropertyValue picks a parser by exact Type match, and the To* helpers parse
 * with culture-independent format objects. Every parse failure ends in
 * ThrowArgumentExceptionTypeConvertFailed, which always throws CDtArgumentException, so no
 * converter returns a default on bad input.
 */
using System;
using System.Reflection;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System.Drawing;
using System.Globalization;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
    /// <summary>
    /// Xmlノード要素の属性値を型変換してIwdtedmsAPIで取りうる値を返すConvertだけをリポジトリ化して
    /// 内部で使っていたメソッドをIwdtedmsAPIと一貫したパブリックにした。
    /// </summary>
    public abstract class CDtItemPropertyXmlConverter
    {
        // パブリック
        #region ItemPropertyのXML

        protected const string TRUE = "TRUE";
        // ItemPropertyの指定
        // ItemPropertyの値を定義するXML要素はPortableDataRecordのそれらに依存する
        // XML要素として出力すべき要素名
        // XML要素名
        protected const string NodeNameItemPropertyElement = "ItemProperty";
        // XML要素の名前空間
        protected const string NodeURIItemPropertyElement = "";                 // XML要素の名前空間
        protected const string AttributeNameItemName = "Name";                  // ItemNameを表す属性の名前
        protected const string AttributeNameTypeName = "Type";                  // TypeNameを表す属性の名前
        protected const string AttributeNameCanonicalName = "CanonicalName";     // CanonicalNameを表す属性の名前
        protected const string AttributeNameDisplayName = "DisplayName";        // DisplayNameを表す属性の名前
        protected const string AttributeNameIsVisible = "Visible";              // IsVisibleを表す属性の名前
        protected const string AttributeNameIsRequired = "Required";            // IsRequiredを表す属性の名前
        protected const string AttributeNameSearchable = "Searchable";          // IsSearchableを表す属性の名前
        protected const string AttributeNameElrovoImplType = "ElrovoImplType";        // DtItemProprtyTypeIWDTを表す属性の名前
        protected const string AttributeNameUserEditable = "UserEditable";      // IsUserEditableを表す属性の名前
        protected const string AttributeNameSystemEditable = "SystemEditable";    // IsSystemEditableを表す属性の名前
        protected const string AttributeNameDateOnly = "DateOnly";              // DateOnlyを表す属性の名前
        protected const string AttributeNameOwner = "Owner";                    // Ownerを表す属性の名前         


        /// <summary>
        /// 指定されたXML要素を表すIXPathNavigableからCDtItemPropertyを生成する。
        /// </summary>
        /// <param name="i_navigable">XML要素を示すノードナビゲータ</param>
        /// <returns>CDtItemPropertyオブジェクト</returns>
        public static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
        {
            if (i_navigable == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
            }

            // Unprefixed attributes have no namespace, so they are read with the empty namespace
            // whatever the element's own namespace is. A missing attribute yields an
            // empty string, so every flag below reads as false when absent.
            XPathNavigator navigator = i_navigable.CreateNavigator();

            CDtItemProperty itemProperty = new CDtItemProperty();
            itemProperty.Item = navigator.GetAttribute(AttributeNameItemName, string.Empty);
            // The Type attribute is the only one whose absence throws: an empty value makes
            // GetTypeFromTypeName raise CDtArgumentException, while a name that resolves to no
            // type leaves Format null.
            itemProperty.Format = GetTypeFromTypeName(navigator.GetAttribute(AttributeNameTypeName, string.Empty));
            itemProperty.CanonicalName = navigator.GetAttribute(AttributeNameCanonicalName, string.Empty);
            itemProperty.DisplayName = navigator.GetAttribute(AttributeNameDisplayName, string.Empty);
            itemProperty.IsRequired = TRUE.Equals(navigator.GetAttribute(AttributeNameIsRequired, string.Empty), StringComparison.OrdinalIgnoreCase);
            itemProperty.IsVisible = TRUE.Equals(navigator.GetAttribute(AttributeNameIsVisible, string.Empty), StringComparison.OrdinalIgnoreCase);
            itemProperty.IsSearchable = TRUE.Equals(navigator.GetAttribute(AttributeNameSearchable, string.Empty), StringComparison.OrdinalIgnoreCase);

            // Only the text BASIC, in any case, selects the basic kind; a missing, empty or any
            // other value makes the property an extension property.
            if ("BASIC".Equals(navigator.GetAttribute(AttributeNameElrovoImplType, string.Empty), StringComparison.OrdinalIgnoreCase))
            {
                itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            }
            else
            {
                itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
            }

            itemProperty.IsUserEditable = TRUE.Equals(navigator.GetAttribute(AttributeNameUserEditable, string.Empty), StringComparison.OrdinalIgnoreCase);
            itemProperty.IsSystemEditable = TRUE.Equals(navigator.GetAttribute(AttributeNameSystemEditable, string.Empty), StringComparison.OrdinalIgnoreCase);
            itemProperty.DateOnly = TRUE.Equals(navigator.GetAttribute(AttributeNameDateOnly, string.Empty), StringComparison.OrdinalIgnoreCase);

            int ownerInt = 0;
            // Any integer is cast without checking that it names a defined DtPropertyOwner member.
            // A missing or non-numeric value falls back to ElrovoDataModel.
            if (Int32.TryParse(navigator.GetAttribute(AttributeNameOwner, string.Empty), out ownerInt))
            {
                itemProperty.Owner = (DtPropertyOwner)ownerInt;
            }
            else
            {
                // Reached when Owner is missing or not an integer; the property then carries both
                // the FILE and FOLDER flags.
                itemProperty.Owner = DtPropertyOwner.FILE | DtPropertyOwner.FOLDER;
            }

            // The returned object holds metadata only; Format is the Type that
            // ConvertStringToItemPropertyValue can use to parse a value for it.
            itemProperty.Value = null;
            return itemProperty;
        }

        /// <summary>
        /// 指定された文字列を、指定された型に変換する
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <param name="i_convertToType">変換する型</param>
        /// <returns>変換されたオブジェクト</returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {
            // Both arguments are required; a null string is rejected here and never reaches a
            // parser.
            if (i_value == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }

            if (i_convertToType == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_ConvertToType is null.");
            }

            object toType = null;

            // Types are matched with Equals against exact Type objects, so derived types or
            // nullable forms such as int? fall through to the final else and throw.
            if (i_convertToType.Equals(typeof(string)))
            {
                toType = i_value;
            }
            else if (i_convertToType.Equals(typeof(Color)))
            {
                // "#AARRGGBB" 形式の文字列からColorを生成する
                int alpha;
                // Index 0 is skipped unchecked, and the characters at 1-2, 3-4, 5-6 and 7-8 are
                // read as hex pairs: "#80FF0000" gives alpha 128, red 255, green 0, blue 0. A
                // string shorter than nine characters makes Substring throw
                // ArgumentOutOfRangeException instead of the conversion exception. Characters
                // after index 8 are ignored.
                bool a = Int32.TryParse(i_value.Substring(1, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out alpha);
                int red, green, blue;
                bool r = Int32.TryParse(i_value.Substring(3, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out red);
                bool g = Int32.TryParse(i_value.Substring(5, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out green);
                bool b = Int32.TryParse(i_value.Substring(7, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out blue);
                if (a == false || r == false || g == false || b == false)
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                toType = Color.FromArgb(alpha, red, green, blue);
            }
            else if (i_convertToType.Equals(typeof(Int32)))
            {
                int value = 0;
                // An empty NumberFormatInfo acts like the invariant culture: a sign and
                // surrounding whitespace are accepted, but group separators such as "1,000" are
                // not.
                if (!Int32.TryParse(i_value, NumberStyles.Integer, new NumberFormatInfo(), out value))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                toType = value;
            }
            else if (i_convertToType.Equals(typeof(double)))
            {
                toType = ToDouble(i_value, i_convertToType);
            }
            else if (i_convertToType.Equals(typeof(DateTime)))
            {
                toType = ToDateTime(i_value, i_convertToType);
            }
            else if (i_convertToType.Equals(typeof(DateTimeFormatInfo)))
            {
                // DateTimeFormatInfo serves only as a marker type, and the result is a string. The
                // text is parsed as UTC, shifted to the machine's local time zone and formatted
                // with the installed UI culture's date format, so the same input can print
                // differently on different machines.
                toType = TimeZoneInfo.ConvertTimeFromUtc(ToDateTime(i_value, i_convertToType), TimeZoneInfo.Local).ToString(CultureInfo.InstalledUICulture.DateTimeFormat);
            }
            else if (i_convertToType.Equals(typeof(NumberFormatInfo)))
            {
                // NumberFormatInfo likewise selects a display string: the value is parsed
                // culture-independently and re-printed with the installed UI culture's number
                // format, so "1234.5" prints as "1234,5" where the decimal separator is a comma.
                toType = ToDouble(i_value, i_convertToType).ToString(CultureInfo.InstalledUICulture.NumberFormat);
            }
            else if (i_convertToType.Equals(typeof(bool)))
            {
                //"True" or "False"
                toType = ToBoolean(i_value, i_convertToType);
            }
            else
            {
                // Any other target type, such as long or decimal, is reported as a failed
                // conversion and is not returned as text.
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            return toType;
        }

        /// <summary>
        /// booleanに変換する
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <param name="i_convertToType">変換する型</param>
        /// <returns>変換されたオブジェクト</returns>
        protected static bool ToBoolean(string i_value, Type i_convertToType)
        {
            bool value;
            // Boolean.TryParse accepts True or False in any case, with surrounding whitespace;
            // "1", "yes" and empty text fail and throw.
            if (!Boolean.TryParse(i_value, out value))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            return value;
        }

        /// <summary>
        /// doubleに変換する
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <param name="i_convertToType">変換する型</param>
        /// <returns>変換されたオブジェクト</returns>
        private static double ToDouble(string i_value, Type i_convertToType)
        {
            double value = 0;
            // NumberStyles.Float with an empty NumberFormatInfo accepts "." as the decimal point
            // and an exponent, so "1.5e3" gives 1500, while "1,5" fails and throws.
            if (!Double.TryParse(i_value, NumberStyles.Float, new NumberFormatInfo(), out value))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            return value;
        }

        /// <summary>
        /// DateTimeに変換する。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <param name="i_convertToType">変換する型</param>
        /// <returns>変換されたDateTime</returns>
        private static DateTime ToDateTime(string i_value, Type i_convertToType)
        {
            DateTime value;
            // AssumeUniversal treats text without an offset as UTC, and TryParse then returns that
            // instant as local time; text with an explicit offset such as +09:00 keeps its own
            // offset.
            if (!DateTime.TryParse(i_value, new DateTimeFormatInfo(), DateTimeStyles.AssumeUniversal, out value))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            // UTCに変換する。
            value = value.ToUniversalTime();
            // The returned value has Kind Utc, which the DateTimeFormatInfo branch needs, because
            // ConvertTimeFromUtc rejects a value whose Kind is Local.
            return value;
        }

        /// <summary>
        /// 型変換エラーを例外をThrowする
        /// </summary>
        /// <param name="i_value">変換に失敗した対象文字列</param>
        /// <param name="i_convertToType">変換しようとした型</param>
        private static void ThrowArgumentExceptionTypeConvertFailed(string i_value, System.Type i_convertToType)
        {
            // Both paths throw, so this method never returns normally; callers depend on that to
            // stop before using an unparsed value.
            if (i_convertToType == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_convertToType is null.");
            }

            throw CDtArgumentException.NewInstance("Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString());
        }

        /// <summary>
        /// 指定されたTypeの名前を含む文字列から、対応するTypeを取得する。
        /// </summary>
        /// <param name="typeName">Typeの名前を含む文字列</param>
        /// <returns>指定されたTypeの名前を含む文字列から、対応するType。</returns>
        public static Type GetTypeFromTypeName(string typeName)
        {
            // Null and empty names are both rejected; a name made only of spaces passes on to the
            // lookup.
            if (string.IsNullOrEmpty(typeName))
            {
                throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
            }

            Type type = getTypeFromTypeNameCore(typeName);

            // typeName に含まれる Color 型の Color クラスがこのアプリケーションで見つからない場合、
            // System.Drawing.Color 型に置き換えて検索を実施する。
            if (type == null && typeName.IndexOf(".Color", 0, typeName.Length, StringComparison.CurrentCulture) != -1)
            {
                bool ret = Color.Red.IsEmpty;   // これだけでは、型が登録されない。
                type = getTypeFromTypeNameCore(typeName);
                if (type == null)
                {
                    // If the retry still finds nothing, any such name is mapped to
                    // System.Drawing.Color itself.
                    type = typeof(Color);
                }
            }
            // A name with no match and no ".Color" part returns null here and does not throw.
            return type;
        }

        private static Type getTypeFromTypeNameCore(string typeName)
        {
            // 指定のアセンブリまたは現在のアセンブリから Type オブジェクトを取得する
            Type type = Type.GetType(typeName);

            if (type == null)
            {
                // Type.GetType resolves a plain name only in the calling assembly and the core
                // library. Other loaded assemblies are therefore scanned in the order
                // GetAssemblies returns them, and the first match wins.
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // アセンブリから Type オブジェクトを取得する
                    type = asm.GetType(typeName);

                    if (type != null)
                        break;
                }
            }
            return type;
        }
    }
    #endregion
}
