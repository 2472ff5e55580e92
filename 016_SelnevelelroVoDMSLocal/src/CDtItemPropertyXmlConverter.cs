/*
 * Turns ItemProperty XML attributes into CDtItemProperty definitions and turns value strings into
 * typed values. Property conversion reads each attribute from the navigator's current element,
 * resolves the Type attribute through GetTypeFromTypeName and the display name through the
 * glossary, and leaves the value null. Value conversion dispatches on the target Type and parses
 * with fresh NumberFormatInfo or DateTimeFormatInfo objects, which carry invariant formatting.
 * Every parse failure ends in ThrowArgumentExceptionTypeConvertFailed. Type lookup tries
 * Type.GetType, then each loaded assembly. For names containing ".Color", it first forces
 * System.Drawing to load.
 */
using System;
using Selnevel.elroVo.Common.Data;
using System.Xml.XPath;
using System.Drawing;
using Selnevel.elroVo.DMS.Exception;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.DMS.Local {
    /// <summary>
    /// アイテムプロパティ(XML)から各データへの変換機能<br />
    /// </summary>
    public abstract class CDtItemPropertyXmlConverter {
        /// <summary>true</summary>
        protected const string TRUE = "TRUE";
        /// <summary>ItemPropertyノード名</summary>
        protected const string NodeNameItemPropertyElement = "ItemProperty";
        /// <summary>ItemPropertyノードURI</summary>
        protected const string NodeURIItemPropertyElement = "";
        #region ItemPropertyノードのattribute名
        /// <summary>ノードのattributeプロパティ：項目名</summary>
        protected const string AttributeNameItemName = "Name";
        /// <summary>ノードのattributeプロパティ：種類名</summary>
        protected const string AttributeNameTypeName = "Type";
        /// <summary>ノードのattributeプロパティ：CanonicalName（外部指定）</summary>
        protected const string AttributeNameCanonicalName= "CanonicalName";
        /// <summary>ノードのattributeプロパティ：表示名</summary>
        protected const string AttributeNameDisplayName = "DisplayName";
        /// <summary>ノードのattributeプロパティ：可視フラグ</summary>
        protected const string AttributeNameIsVisible = "Visible";
        /// <summary>ノードのattributeプロパティ：必須フラグ</summary>
        protected const string AttributeNameIsRequired = "Required";
        /// <summary>ノードのattributeプロパティ：検索項目フラグ</summary>
        protected const string AttributeNameSearchable = "Searchable";
        /// <summary>ノードのattributeプロパティ：実装種別</summary>
        protected const string AttributeNameElrovoImplType = "ElrovoImplType";
        /// <summary>ノードのattributeプロパティ：ユーザ編集可能フラグ</summary>
        protected const string AttributeNameUserEditable = "UserEditable";
        /// <summary>ノードのattributeプロパティ：システム編集可能フラグ</summary>
        protected const string AttributeNameSystemEditable = "SystemEditable";
        /// <summary>ノードのattributeプロパティ：時間非表示フラグ</summary>
        protected const string AttributeNameDateOnly = "DateOnly";
        /// <summary>ノードのattributeプロパティ：所有者</summary>
        protected const string AttributeNameOwner = "Owner";
        #endregion

        /// <summary>
        /// アイテムプロパティをXMLからアイテムプロパティへ変換する<br />
        /// 値は変換されないでnullとする<br />
        /// </summary>
        /// <param name="i_navigable">
        /// IXPathNavigable構造におけるNavigable<br />
        /// </param>
        /// <returns>
        /// 各アイテムプロパティ<br />
        /// </returns>
        /// <exception cref="CDtArgumentException">
        /// i_navigableがnull<br />
        /// </exception>
        public static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(
            IXPathNavigable i_navigable)
        {

            // Null is rejected up front so CreateNavigator is never called on it.
            if (i_navigable == null) {
                throw CDtArgumentException.NewInstance(
                    "Argument i_navigable is null.");
            }

            // Each attribute is looked up by name with the current element's namespace URI. The
            // caller must position the navigable on the ItemProperty element itself.
            XPathNavigator nav = i_navigable.CreateNavigator();

            CDtItemProperty itemProperty = new CDtItemProperty();
            itemProperty.Item = nav.GetAttribute(AttributeNameItemName, nav.NamespaceURI);
            // A missing Type attribute comes back as an empty string, which makes
            // GetTypeFromTypeName throw. A name that does not resolve, and is not a Color name,
            // stores a null Format.
            itemProperty.Format = GetTypeFromTypeName(nav.GetAttribute(AttributeNameTypeName, nav.NamespaceURI));
            itemProperty.CanonicalName = nav.GetAttribute(AttributeNameCanonicalName, nav.NamespaceURI);
            // The display name is passed through the glossary lookup rather than used verbatim.
            itemProperty.DisplayName = CDtCabinetEnvironment.GetGlossaryDicValue(
                nav.GetAttribute(AttributeNameDisplayName, nav.NamespaceURI));
            // Flags are true only for the text TRUE in any case, such as "true" or "True". Values
            // like "1" or "yes", or a missing attribute (read as an empty string), give false.
            itemProperty.IsRequired = 
                TRUE.Equals(nav.GetAttribute(AttributeNameIsRequired, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase);
            itemProperty.IsVisible = 
                TRUE.Equals(nav.GetAttribute(AttributeNameIsVisible, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase);
            itemProperty.IsSearchable = 
                TRUE.Equals(nav.GetAttribute(AttributeNameSearchable, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase);
            // Only BASIC in any case marks a basic property. Any other value, or none, makes it an
            // extension property.
            if ("BASIC".Equals(nav.GetAttribute(AttributeNameElrovoImplType, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase))
            {
                itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            } else {
                itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
            }

            itemProperty.IsUserEditable = 
                TRUE.Equals(nav.GetAttribute(AttributeNameUserEditable, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase);
            itemProperty.IsSystemEditable = 
                TRUE.Equals(nav.GetAttribute(AttributeNameSystemEditable, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase);
            itemProperty.DateOnly =
                TRUE.Equals(nav.GetAttribute(AttributeNameDateOnly, nav.NamespaceURI),
                StringComparison.OrdinalIgnoreCase);

            int l_Owner;
            // Owner is read as an integer and cast to the enum as is. A missing or non-numeric
            // value means the property applies to both files and folders.
            if (Int32.TryParse(nav.GetAttribute(AttributeNameOwner, nav.NamespaceURI), out l_Owner)) {
                itemProperty.Owner = (DtPropertyOwner)l_Owner;
            } else {
                itemProperty.Owner = DtPropertyOwner.FILE | DtPropertyOwner.FOLDER;
            }

            // The definition carries no value. Typed values come from the separate string
            // conversion.
            itemProperty.Value = null;

            return itemProperty;
        }
        
        
        /// <summary>
        /// 値を文字列から各値型への変換を行う<br />
        /// </summary>
        /// <param name="i_value">
        /// 変換する値<br />
        /// </param>
        /// <param name="i_convertToType">
        /// 変換先の型<br />
        /// </param>
        /// <returns>
        /// 変換した値<br />
        /// </returns>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正な場合<br />
        /// </exception>
        public static Object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {

            // Both arguments must be non-null; nothing is parsed before these checks.
            if (i_value == null)
            {
                throw CDtArgumentException.NewInstance(
                    "Argument i_Value is null.");
            }
            if (i_convertToType == null)
            {
                throw CDtArgumentException.NewInstance(
                    "Argument i_ConvertToType is null.");
            }

            Object convertObject = null;
            // Types are matched with Equals, so subclasses or nullable forms fall through to the
            // final branch and throw.
            if (i_convertToType.Equals(typeof(string)))
            {
                // Stringtype ⇒ itemPropertyValue
                convertObject = i_value;

            }
            else if (i_convertToType.Equals(typeof(Color)))
            {
                // "#AARRGGBB" ⇒ itemPropertyValue
                int alpha;
                // Expects "#AARRGGBB": the first character is skipped, then two hex digits each
                // are read for alpha, red, green and blue at offsets 1, 3, 5 and 7. For example,
                // "#80FF0000" gives A=128, R=255, G=0, B=0. A string shorter than nine characters
                // makes Substring throw ArgumentOutOfRangeException before the parse checks.
                bool IsAlpha = Int32.TryParse(
                    i_value.Substring(1, 2),
                    System.Globalization.NumberStyles.HexNumber,
                    new NumberFormatInfo(),
                    out alpha);

                int red;
                bool IsRed = Int32.TryParse(
                    i_value.Substring(3, 2),
                    System.Globalization.NumberStyles.HexNumber,
                    new NumberFormatInfo(),
                    out red);

                int green;
                bool IsGreen = Int32.TryParse(
                    i_value.Substring(5, 2),
                    System.Globalization.NumberStyles.HexNumber,
                    new NumberFormatInfo(),
                    out green);

                int blue;
                bool IsBlue = Int32.TryParse(
                    i_value.Substring(7, 2),
                    System.Globalization.NumberStyles.HexNumber,
                    new NumberFormatInfo(),
                    out blue);
                // All four parts must parse. Two hex digits keep each part within 0–255, so
                // FromArgb receives valid bytes.
                if (!IsAlpha || !IsRed || !IsGreen || !IsBlue)
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                convertObject = Color.FromArgb(alpha, red, green, blue);

            }
            else if (i_convertToType.Equals(typeof(Int32)))
            {
                int convertInt = 0;
                // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
                // group separators. " -42 " parses, while "1,000" and "1.0" throw.
                if (!Int32.TryParse(
                    i_value,
                    System.Globalization.NumberStyles.Integer,
                    new NumberFormatInfo(),
                    out convertInt))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }
                convertObject = (convertInt);

            }
            else if (i_convertToType.Equals(typeof(long)))
            {
                long convertLong = 0;
                // This uses the same rules as the Int32 branch with a 64-bit range. Values beyond
                // long limits fail to parse and throw.
                if (!Int64.TryParse(
                    i_value,
                    System.Globalization.NumberStyles.Integer,
                    new NumberFormatInfo(),
                    out convertLong))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }
                convertObject = (convertLong);

            }
            else if (i_convertToType.Equals(typeof(double)))
            {
                convertObject = (ToDouble(i_value, i_convertToType));
            }
            else if (i_convertToType.Equals(typeof(DateTime)))
            {
                convertObject = (ToDateTime(i_value, i_convertToType));
            }
            else if (i_convertToType.Equals(typeof(DateTimeFormatInfo)))
            {
                // DateTimeFormatInfo acts only as a marker. The string is parsed as UTC, converted
                // to local time, and returned as text in the installed UI culture's date format,
                // not as a DateTime.
                convertObject = TimeZoneInfo.ConvertTimeFromUtc(
                    ToDateTime(i_value, i_convertToType),
                    TimeZoneInfo.Local).ToString(CultureInfo.InstalledUICulture.DateTimeFormat);
            }
            else if (i_convertToType.Equals(typeof(NumberFormatInfo)))
            {
                // NumberFormatInfo is likewise a marker. The value is parsed as a double and
                // returned as text in the installed UI culture's number format, so the decimal
                // separator follows that culture.
                convertObject = (ToDouble(i_value, i_convertToType)).ToString(
                    CultureInfo.InstalledUICulture.NumberFormat);
            }
            else if (i_convertToType.Equals(typeof(bool)))
            {
                convertObject = ToBoolean(i_value, i_convertToType);
            }
            else
            {
                // 異なる値
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            // For an unknown type this line is not reached, because the helper throws.
            return convertObject;
        }

        /// <summary>
        /// Boolean.TryParse accepts only "True" or "False" in any case, with surrounding
        /// whitespace. "1" or "yes" throw.
        /// </summary>
        protected static Boolean ToBoolean(string i_value, Type i_convertToType) {
            bool l_result;

            if(!Boolean.TryParse(
                i_value,
                out l_result)) {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            return l_result;
        }

        /// <summary>
        /// NumberStyles.Float allows a sign, a decimal point and an exponent, but no group
        /// separators. "1.5e3" gives 1500, and "1,500" throws.
        /// </summary>
        private static double ToDouble(string i_value, Type i_convertToType) {
            double convertDouble = 0;
            if (!Double.TryParse(
                i_value,
                System.Globalization.NumberStyles.Float,
                new NumberFormatInfo(),
                out convertDouble))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            return convertDouble;
        }

        /// <summary>
        /// AssumeUniversal treats a value with no zone as UTC, but TryParse returns it as local
        /// time. ToUniversalTime then brings it back, so a zoneless value keeps its clock time as
        /// UTC. A value with an offset is shifted to UTC.
        /// </summary>
        private static DateTime ToDateTime(string i_value, Type i_convertToType) {
            DateTime convertDateTime;
            if (!DateTime.TryParse(
                i_value,
                new DateTimeFormatInfo(),
                DateTimeStyles.AssumeUniversal,
                out convertDateTime))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            convertDateTime = convertDateTime.ToUniversalTime();
            return convertDateTime;
        }

        /// <summary>
        /// 例外のスロー<br />
        /// </summary>
        /// <param name="i_value">
        /// 設定値<br />
        /// </param>
        /// <param name="i_convertToType">
        /// 変換に使用した型<br />
        /// </param>
        private static void ThrowArgumentExceptionTypeConvertFailed(
            string i_value, Type i_convertToType)
        {
            // The type is checked again so building the message never calls ToString on null.
            if (i_convertToType == null)
            {
                throw CDtArgumentException.NewInstance(
                    "Argument i_convertToType is null.");
            }

            // Every path through this method throws. Each call site therefore ends conversion, and
            // the code after it runs only on success.
            throw CDtArgumentException.NewInstance(
                "Failed in type conversion: String[" + i_value + "] -> " 
                + i_convertToType.ToString());
        }

        /// <summary>
        /// TypeNameからTypeを求める<br />
        /// </summary>
        /// <param name="typeName">
        /// 種類名<br />
        /// </param>
        /// <returns>
        /// Type<br />
        /// </returns>
        /// <exception cref="CDtArgumentException">
        /// typeNameが不正な場合<br />
        /// </exception>
        public static Type GetTypeFromTypeName(string typeName){

            // Null or empty names throw here, including a missing Type attribute.
            if (String.IsNullOrEmpty(typeName))
            {
                throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
            }

            Type type = getTypeFromTypeNameCore(typeName);
            // The Color fallback runs only when the first lookup failed and the name contains
            // ".Color", found with a current-culture search.
            if (type == null &&
                typeName.IndexOf(".Color", 0, typeName.Length, StringComparison.CurrentCulture) != -1)
            {
                //　System.DrawingをロードさせるためColorを必ず触っておく
                // DMSライブラリでSystem.Driwingを使用していないため(ELROVO-4227の対応)
                // System.Drawingのロードはここで実施する
#pragma warning disable 168, 219
                bool emptyFlag = Color.Red.IsEmpty;
#pragma warning restore 168, 219

                // The lookup is retried after touching Color, so System.Drawing is now loaded and
                // is included in the assembly scan.
                type = getTypeFromTypeNameCore(typeName);
                if (type == null)
                {
                    // If the name still does not resolve, it is taken as System.Drawing.Color.
                    type = typeof(Color);
                }
            }

            // Other unknown names return null rather than throwing.
            return type;
        }

        private static Type getTypeFromTypeNameCore(string typeName)
        {
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and the core library. The loop covers types in other assemblies that are
            // already loaded.
            Type type = Type.GetType(typeName);
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // The first match wins, in the order GetAssemblies returns assemblies.
                    type = assembly.GetType(typeName);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            return type;
        }
    }
}
