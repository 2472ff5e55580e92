using System;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Drawing;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Data;
using System.Globalization;
using System.Xml.Schema;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// This is the base for reading item property definitions from XML attributes. All members are
    /// static.
    /// </summary>
    public abstract class CDtItemPropertyXmlConverter
    {
        //
        // ターゲット名前空間等は読み込んだ XML より引き継ぐ
        //
        protected const string TRUE = "TRUE";
        
        //
        // "ItemPropery"Element Definition
        //
        protected const string NodeNameItemPropertyElement = "ItemProperty";
        protected const string NodeURIItemPropertyElement = "";

        protected const string AttributeNameItemName = "Name";
        protected const string AttributeNameTypeName = "Type";
        protected const string AttributeNameCanonicalName = "CanonicalName";
        protected const string AttributeNameDisplayName = "DisplayName";
        protected const string AttributeNameIsVisible = "Visible";
        protected const string AttributeNameIsRequired = "Required";
        protected const string AttributeNameSearchable = "Searchable";
        protected const string AttributeNameElrovoImplType = "ElrovoImplType";
        protected const string AttributeNameUserEditable = "UserEditable";
        protected const string AttributeNameSystemEditable = "SystemEditable";
        protected const string AttributeNameDateOnly = "DateOnly";

        /// <summary>
        /// Convert XML element to ItemProeprty without value
        /// </summary>
        /// <param name="i_navigable">XML element</param>
        /// <returns>ItemProperty without value</returns>
        public static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
        {
            if (i_navigable == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
            }
            XPathNavigator navigator = i_navigable.CreateNavigator();
            CDtItemProperty pro = new CDtItemProperty();
            // Each attribute is read as an unprefixed attribute, which has no namespace. A missing attribute comes
            // back as an empty string, so the flags read from it become false.
            pro.Item = navigator.GetAttribute(AttributeNameItemName, string.Empty);
            // A missing or empty Type attribute throws here, so every definition must name a type.
            pro.Format = GetTypeFromTypeName(navigator.GetAttribute(AttributeNameTypeName, string.Empty));
            pro.CanonicalName = navigator.GetAttribute(AttributeNameCanonicalName, string.Empty);
            pro.DisplayName = navigator.GetAttribute(AttributeNameDisplayName, string.Empty);
            pro.IsRequired = TRUE.Equals(navigator.GetAttribute(AttributeNameIsRequired, string.Empty), StringComparison.OrdinalIgnoreCase);
            pro.IsVisible = TRUE.Equals(navigator.GetAttribute(AttributeNameIsVisible, string.Empty), StringComparison.OrdinalIgnoreCase);
            pro.IsSearchable = TRUE.Equals(navigator.GetAttribute(AttributeNameSearchable, string.Empty), StringComparison.OrdinalIgnoreCase);
            // Any value other than BASIC, including a missing attribute, makes the property
            // SYSTEM.
            if("BASIC".Equals(navigator.GetAttribute(AttributeNameElrovoImplType, string.Empty),StringComparison.OrdinalIgnoreCase))
            {
                pro.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            }
            else
            {
                pro.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
            }
            pro.IsUserEditable = TRUE.Equals(navigator.GetAttribute(AttributeNameUserEditable, string.Empty), StringComparison.OrdinalIgnoreCase);
            pro.IsSystemEditable = TRUE.Equals(navigator.GetAttribute(AttributeNameSystemEditable, string.Empty), StringComparison.OrdinalIgnoreCase);
            pro.DateOnly = TRUE.Equals(navigator.GetAttribute(AttributeNameDateOnly, string.Empty), StringComparison.OrdinalIgnoreCase);

            // Only the definition is built; values are converted separately with
            // ConvertStringToItemPropertyValue.
            pro.Value = null;

            return pro;
        }

        /// <summary>
        /// Convert string into an item value
        /// </summary>
        /// <param name="i_value">target of convert</param>
        /// <param name="i_convertToType">type of conversion</param>
        /// <returns>an item value</returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {
            if (i_value == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }
            if (i_convertToType == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_ConvertToType is null.");
            }

            object value = null;
            // Each supported type is matched exactly. Any other type throws, so value is never
            // returned as null.
            if (i_convertToType.Equals(typeof(string)))
            {
                value = i_value;
            }
            else if (i_convertToType.Equals(typeof(System.Drawing.Color)))
            {
                // A color is stored as "#AARRGGBB", as CDtAbstractIwz writes it: the first character
                // is skipped and four hex pairs follow, read in order into R, G, B and A and passed
                // to FromArgb as alpha, red, green and blue. For example, "#FF800040" gives alpha 255,
                // red 128, green 0 and blue 64. Strings shorter than nine characters throw from
                // Substring before the parse check.
                int R;
                // A new NumberFormatInfo parses the same way whatever the user's culture is.
                bool check1 = int.TryParse(i_value.Substring(1, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out R);
                int G;
                bool check2 = int.TryParse(i_value.Substring(3, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out G);
                int B;
                bool check3 = int.TryParse(i_value.Substring(5, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out B);
                int A;
                bool check4 = int.TryParse(i_value.Substring(7, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out A);
                if (!check1 || !check2 || !check3 || !check4)
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }
                value = Color.FromArgb(R, G, B, A);
            }
            else if (i_convertToType.Equals(typeof(int)))
            {
                int i = 0;
                if (!int.TryParse(i_value, NumberStyles.Integer, new NumberFormatInfo(), out i))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }
                value = i;
            }
            else if (i_convertToType.Equals(typeof(double)))
            {
                value = ToDouble(i_value, i_convertToType);
            }
            else if(i_convertToType.Equals(typeof(DateTime)))
            {
                value = ToDateTime(i_value, i_convertToType);
            }
            else if(i_convertToType.Equals(typeof(DateTimeFormatInfo)))
            {
                value = TimeZoneInfo.ConvertTimeFromUtc(ToDateTime(i_value, i_convertToType), TimeZoneInfo.Local).ToString(CultureInfo.InstalledUICulture.DateTimeFormat);
                
            }
            else if(i_convertToType.Equals(typeof(NumberFormatInfo)))
            {
                value = ToDouble(i_value, i_convertToType).ToString(CultureInfo.InstalledUICulture.NumberFormat);
            }
            else
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            return value;
        }

        /// <summary>
        /// Convert string into a double value
        /// </summary>
        /// <param name="i_value">target of convert</param>
        /// <param name="i_convertToType">type of conversion</param>
        private static double ToDouble(string i_value, Type i_convertToType)
        {
            double d = 0d;
            // Parsing with a new NumberFormatInfo makes "1.5" read as one and a half regardless of
            // the user's locale.
            if (!double.TryParse(i_value, NumberStyles.Float, new NumberFormatInfo(), out d))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            return d;
        }
        
        /// <summary>
        /// Convert string into a time value
        /// </summary>
        /// <param name="i_value">target of convert</param>
        /// <param name="i_convertToType">type of conversion</param>
        private static DateTime ToDateTime(string i_value, Type i_convertToType)
        {
            DateTime time;
            // A string without a zone is taken as UTC, and the result is then made UTC. This Kind
            // is what lets ConvertTimeFromUtc accept the value.
            if (!DateTime.TryParse(i_value, new DateTimeFormatInfo(), DateTimeStyles.AssumeUniversal, out time))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }
            time = time.ToUniversalTime();
            return time;
        }
        
        /// <summary>
        /// Fail with type conversion
        /// </summary>
        /// <param name="i_value">value being converted</param>
        /// <param name="i_convertToType">type of conversion</param>
        private static void ThrowArgumentExceptionTypeConvertFailed(string i_value, Type i_convertToType)
        {
            if (i_convertToType == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_convertToType is null.");
            }
            string message = "Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString();
            throw CDtArgumentException.NewInstance(message);
        }

        /// <summary>
        /// get type from a type name
        /// </summary>
        /// <param name="typeName">type name</param>
        /// <returns>the type</returns>
        public static Type GetTypeFromTypeName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
            }
            // Type.GetType alone finds only types in already-resolvable assemblies when the name
            // is not assembly-qualified.
            Type type = getTypeFromTypeNameCore(typeName);
            if (type == null)
            {
                //
                // If the name of type is ".Color", then it is probably "System.Drawing.Color" and it will be loaded again.
                //
                if (typeName.IndexOf(".Color", 0, typeName.Length, StringComparison.CurrentCulture) != -1)
                {
                    // Touching a Color forces System.Drawing to load, so that the AppDomain scan
                    // can find the type.
                    System.Drawing.Color tempColor = Color.Red;
                    bool tempIsEmpty = tempColor.IsEmpty; // Then load the System.Drawing.dll
                    type = getTypeFromTypeNameCore(typeName);
                    if (type == null)
                    {
                        // Any name containing ".Color" falls back to System.Drawing.Color. Other
                        // unknown names return null.
                        type = typeof(Color);
                    }
                }
            }
            return type;
        }

        private static Type getTypeFromTypeNameCore(string typeName)
        {
            Type temp = Type.GetType(typeName);
            if (temp == null)
            {
                // Cannot get type in GetType() method if the assembly does not load.
                // Then and then, try to get type from assemblies loaded in AppDomain.
                foreach (System.Reflection.Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
                {
                    temp = assem.GetType(typeName);
                    if (temp != null)
                    {
                        // Success loading Type
                        break;
                    }
                }
            }
            return temp;
        }
        
    }
}
