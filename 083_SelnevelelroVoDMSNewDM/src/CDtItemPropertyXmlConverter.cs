using System;
using System.Globalization;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Generate a new CDtItemProperty from XPath Navigator.
    /// XPath Navigator is converted from XmlDocument.
    /// </summary>
    public abstract class CDtItemPropertyXmlConverter
    {
        /// <summary>
        /// XmlNode Node Name of ItemProperty Element.
        /// XmlNode Node Name of ItemProperty Element is the same on Csom and Csom2007.
        /// </summary>
        protected const String NodeNameItemPropertyElement = "ItemProperty";

        /// <summary>
        /// XmlNode Node Namespace URI of ItemProperty Element.
        /// XmlNode Node Namespace URI of ItemProperty Element is the same on Csom and Csom2007.
        /// </summary>
        protected const String NodeURIItemPropertyElement = "";

        /// <summary>
        /// The attribute name which should have the item name to be showned in Name tab.
        /// The Attribute name is the same on Csom and Csom2007.
        /// </summary>
        protected const String AttributeNameItemName = "Name";

        /// <summary>
        /// The attribute name which should have the type name of the ItemProperty Element.
        /// The Attribute name is the same on Csom and Csom2007.
        /// </summary>
        protected const String AttributeNameTypeName = "Type";

        /// <summary>
        /// The attribute name which should have the item name of the ItemProperty Element.
        /// This name should be unique among all the systems. 
        /// The attribute name is the same on Csom and Csom2007.
        /// </summary>
        protected const String AttributeNameCanonicalName = "CanonicalName";
        protected const String AttributeNameDisplayName = "DisplayName";
        protected const String AttributeNameVisible = "Visible";
        protected const String AttributeNameIsRequired = "Required";
        protected const String AttributeNameSearchable = "Searchable";
        protected const String AttributeNameElrovoImplType = "ElrovoImplType";
        protected const String AttributeNameUserEditable = "UserEditable";
        protected const String AttributeNameSystemEditable = "SystemEditable";
        protected const String AttributeNameDateOnly = "DateOnly";
        protected const String AttributeNameOwner = "Owner";

        protected const String TRUE = "TRUE";

        /// <summary>
        /// Generate a new CDtItemProperty from XPath Navigator.
        /// </summary>
        /// <param name="i_navigable">XmlNavigator</param>
        /// <returns>CDtItemProperty. Value is null</returns>
        public static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
        {

            //引数の検証
            if (null == i_navigable)
            {
                throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
            }

            //DocumentNavigatorオブジェクトの取得
            XPathNavigator documentNavigator = i_navigable.CreateNavigator();

            //変換処理開始
            CDtItemProperty itemProperty = new CDtItemPropertyNewDM();
            // GetAttribute returns an empty string for a missing attribute, so each flag below is
            // false unless it reads "TRUE" in any case.
            itemProperty.Item = documentNavigator.GetAttribute(AttributeNameItemName, documentNavigator.NamespaceURI);
            itemProperty.Format = CDtDMSCommonMethod.GetTypeFromTypeName(documentNavigator.GetAttribute(AttributeNameTypeName, documentNavigator.NamespaceURI));
            itemProperty.CanonicalName = documentNavigator.GetAttribute(AttributeNameCanonicalName, documentNavigator.NamespaceURI);
            itemProperty.DisplayName = (documentNavigator.GetAttribute(AttributeNameDisplayName, documentNavigator.NamespaceURI));
            itemProperty.IsRequired = TRUE.Equals(documentNavigator.GetAttribute(AttributeNameIsRequired, documentNavigator.NamespaceURI), StringComparison.OrdinalIgnoreCase);
            itemProperty.IsVisible = TRUE.Equals(documentNavigator.GetAttribute(AttributeNameVisible, documentNavigator.NamespaceURI), StringComparison.OrdinalIgnoreCase);
            itemProperty.IsSearchable = TRUE.Equals(documentNavigator.GetAttribute(AttributeNameSearchable, documentNavigator.NamespaceURI), StringComparison.OrdinalIgnoreCase);
            string itemPropretyType = documentNavigator.GetAttribute(AttributeNameElrovoImplType, documentNavigator.NamespaceURI);
            // Any value other than BASIC, including a missing one, makes this an extension
            // property.
            if ("BASIC".Equals(itemPropretyType, StringComparison.OrdinalIgnoreCase))
            {
                itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            }
            else
            {
                itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
            }
            itemProperty.IsUserEditable = TRUE.Equals(documentNavigator.GetAttribute(AttributeNameUserEditable, documentNavigator.NamespaceURI), StringComparison.OrdinalIgnoreCase);
            itemProperty.IsSystemEditable = TRUE.Equals(documentNavigator.GetAttribute(AttributeNameSystemEditable, documentNavigator.NamespaceURI), StringComparison.OrdinalIgnoreCase);
            itemProperty.DateOnly = TRUE.Equals(documentNavigator.GetAttribute(AttributeNameDateOnly, documentNavigator.NamespaceURI), StringComparison.OrdinalIgnoreCase);
            Int32 numProp;
            // Owner is cast from the integer without checking that it is a defined member. Missing
            // or non-numeric text gives FILE | FOLDER.
            if (Int32.TryParse(documentNavigator.GetAttribute(AttributeNameOwner, documentNavigator.NamespaceURI), out numProp))
            {
                itemProperty.Owner = (DtPropertyOwner)numProp;
            }
            else
            {
                itemProperty.Owner = DtPropertyOwner.FILE | DtPropertyOwner.FOLDER;
            }
            // Definitions carry no value; values are filled per row elsewhere.
            itemProperty.Value = null;

            return itemProperty;

        }

        /// <summary>
        /// Convert string to the the Object which value is the specified type.
        /// And convert from ServerDate format in the specified Kind.
        /// </summary>
        /// <param name="i_value">The property value retrieved from Server.</param>
        /// <param name="i_convertToType">Before/After convert value type of i_value.
        /// The type that the method return would match i_convertToType.
        /// If i_convertToType is `typeof(DateTime)` and i_convertKind is `DateTimeKind.Local`,
        /// This method convert String type i_value and DateTimeKind `Local`.
        /// If i_convertToType is `typeof(DateTime)` and i_convertKind is `DateTimeKind.Utc`,
        /// This method convert String type i_value and DateTimeKind `Utc`.
        /// </param>
        /// <returns>Convert result object.
        /// If i_value is empty string "", this method return null without exception.
        /// Because Server can't provide server date format, so client can't receive ServerDateInfo.
        /// That's why client can't do the convert.
        /// </returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {

            //引数の検証
            if (null == i_value)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }
            if (null == i_convertToType)
            {
                throw CDtArgumentException.NewInstance("Argument i_ConvertToType is null.");
            }

            // The type argument also selects display conversions: DateTimeFormatInfo and
            // NumberFormatInfo return formatted strings, not objects of those types.
            object convertedObject = null;

            // Strings pass through unchanged, empty included.
            if (i_convertToType.Equals(typeof(String)))
            {
                //文字列nをそのまま返す
                convertedObject = i_value;
            }
            else if (i_convertToType.Equals(typeof(System.Drawing.Color)))
            {
                //変換可能かチェック
                int a;
                // Expects "#AARRGGBB" and skips the first character: "#80FF0000" gives A=128,
                // R=255, G=0, B=0. With fewer than 9 characters, Substring throws
                // ArgumentOutOfRangeException before this check runs.
                bool chkA = Int32.TryParse(i_value.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, new System.Globalization.NumberFormatInfo(), out a);
                int r;
                bool chkR = Int32.TryParse(i_value.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, new System.Globalization.NumberFormatInfo(), out r);
                int g;
                bool chkG = Int32.TryParse(i_value.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, new System.Globalization.NumberFormatInfo(), out g);
                int b;
                bool chkB = Int32.TryParse(i_value.Substring(7, 2), System.Globalization.NumberStyles.HexNumber, new System.Globalization.NumberFormatInfo(), out b);
                if (chkA == false || chkR == false || chkG == false || chkB == false)
                {
                    // This call always throws, so FromArgb is never reached with a failed
                    // component.
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                //変換処理実行
                convertedObject = System.Drawing.Color.FromArgb(a, r, g, b);
            }
            else if (i_convertToType.Equals(typeof(Int32)))
            {
                //変換可能かチェック
                int i = 0;
                // Integer style accepts surrounding whitespace and a leading sign but no group
                // separators, so "1,000" fails.
                bool chk = Int32.TryParse(i_value, System.Globalization.NumberStyles.Integer, new System.Globalization.NumberFormatInfo(), out i);
                if (chk == false)
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                //変換処理実行
                convertedObject = i;

            }
            else if (i_convertToType.Equals(typeof(Double)))
            {
                convertedObject = ToDouble(i_value, i_convertToType);
            }
            else if (i_convertToType.Equals(typeof(DateTime)))
            {
                convertedObject = ToDateTime(i_value, i_convertToType);
            }
            else if (i_convertToType.Equals(typeof(DateTimeFormatInfo)))
            {
                // The UTC value is shifted to the local zone and formatted with the installed UI
                // culture.
                convertedObject = TimeZoneInfo.ConvertTimeFromUtc(ToDateTime(i_value, i_convertToType), TimeZoneInfo.Local).ToString(CultureInfo.InstalledUICulture.DateTimeFormat);
            }
            else if (i_convertToType.Equals(typeof(NumberFormatInfo)))
            {
                // Formatted with the installed UI culture, which may use "," as the decimal
                // separator.
                convertedObject = ToDouble(i_value, i_convertToType).ToString(CultureInfo.InstalledUICulture.NumberFormat);
            }
            else
            {
                // Any other type, Int64 and Boolean included, throws.
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            return convertedObject;

        }

        private static Double ToDouble(string i_value, Type i_convertToType)
        {
            //変換可能かチェック
            Double d = 0;
            // Float style accepts a decimal point and an exponent but no group separators: "1.5e3"
            // gives 1500.
            bool chk = Double.TryParse(i_value, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo(), out d);
            if (chk == false)
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            return d;
        }

        private static DateTime ToDateTime(string i_value, Type i_convertToType)
        {
            //変換可能かチェック
            DateTime dt;
            // A fresh DateTimeFormatInfo uses invariant patterns, and text without a zone is taken
            // as UTC.
            bool chk = DateTime.TryParse(i_value, new DateTimeFormatInfo(), DateTimeStyles.AssumeUniversal, out dt);
            if (chk == false)
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            // AssumeUniversal alone yields a Local-kind value. Converting back gives Utc kind,
            // which CDtItemPropertyValueConvertor demands when writing dates.
            dt = dt.ToUniversalTime();

            return dt;
        }

        /// <summary>
        /// Throw ArgumentException.
        /// </summary>
        /// <param name="i_value">Argument value for expcetion </param>
        /// <param name="i_convertToType">Argument value for expcetion </param>
        private static void ThrowArgumentExceptionTypeConvertFailed(string i_value, Type i_convertToType)
        {
            // Raises on every path and never returns normally.
            if (null == i_convertToType)
            {
                throw CDtArgumentException.NewInstance("Argument i_convertToType is null.");
            }
            throw CDtArgumentException.NewInstance("Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString());
        }

    }
}
