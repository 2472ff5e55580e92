/*
 * Turns item-property definitions stored as XML attributes into CDtItemProperty objects, and
 * converts stored text or XML node lists into typed property values.
 * ConvertXmlElementToItemPropertyWithoutValue reads the attributes, resolves the Type attribute
 * through GetTypeFromTypeName, picks a text kind and looks up the display name in the glossary
 * dictionary held by each instance. The static ConvertStringToItemPropertyValue dispatches on the
 * target type. It hands list types to convertStringToItemPropertyListValue, which splits the text
 * on newlines and calls back into it for each element. ConvertListToItemPropertyValue does the
 * same once per XML node. Failed conversions end in CDtArgumentException, mostly through
 * ThrowArgumentExceptionTypeConvertFailed.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.DMS.Utility.IwzToolkit
{
    /// <summary>
    /// Derived classes share the attribute-name constants and the type-name helpers; the only
    /// instance state is the glossary dictionary.
    /// </summary>
    public abstract class CDtItemPropertyXmlConvertBase
    {
        protected const int STRING_MAX_LENGTH = 0;
        protected const string TRUE = "TRUE";
        protected const string NodeNameItemPropertyElement = "ItemProperty";
        protected const string NodeURIItemPropertyElement = "";
        protected const string NodeNameDataElement = "Data";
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
        protected const string AttributeNameOwner = "Owner";

        /// <summary>
        /// Null until the getter or the setter runs; the getter then creates an empty dictionary,
        /// so lookups never see a null dictionary.
        /// </summary>
        private System.Windows.ResourceDictionary m_glossaryResourceDic;
        public System.Windows.ResourceDictionary GlossaryResourceDictionary
        {
            get
            {
                if (null == m_glossaryResourceDic)
                {
                    m_glossaryResourceDic = new System.Windows.ResourceDictionary();
                }

                return m_glossaryResourceDic;
            }
        }

        /// <summary>
        /// Register Glossarymaster resource dictionary
        /// </summary>
        /// <param name="i_resource">ResourceDictionary</param>
        public void SetGlossaryResourceDictionary(System.Windows.ResourceDictionary i_resource)
        {
            // Replaces any dictionary already in use. Passing null makes the next getter call
            // create a fresh empty one, so display names fall back to the raw attribute text.
            m_glossaryResourceDic = i_resource;
        }

        /// <summary>
        /// XElement -> ItemProperty (without Value)
        /// </summary>
        /// <param name="i_navigable">XmlElement</param>
        /// <returns>IItemProperty</returns>
        public CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
        {
            if (null == i_navigable)
            {
                throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
            }

            XPathNavigator nav = i_navigable.CreateNavigator();

            CDtItemProperty property = new CDtItemProperty();
            // GetAttribute returns an empty string, not null, for a missing attribute. Unprefixed
            // attributes have no namespace, so they are read with the empty namespace whatever the
            // element's own namespace is.
            property.Item = nav.GetAttribute(AttributeNameItemName, string.Empty);
            // An empty Type attribute throws inside GetTypeFromTypeName, while an unknown name
            // yields null and is rejected just below.
            property.Format = GetTypeFromTypeName(nav.GetAttribute(AttributeNameTypeName, string.Empty));

            if (null == property.Format)
            {
                throw CDtArgumentException.NewInstance("Argument property.Format is null.");
            }

            // Comparison is by full name, so only System.String takes this branch.
            if (property.Format.FullName.Equals(typeof(string).FullName))
            {
                property.MaxLength = STRING_MAX_LENGTH;

                // The Item name decides the text kind: a case-insensitive prefix match selects
                // annotations, an exact case-insensitive match selects memos, and any other string
                // is plain text.
                if (property.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                {
                    property.TextType = DtTextType.Annotation;
                }
                else if (property.Item.Equals("Selnevel.elroVo.Memo", StringComparison.OrdinalIgnoreCase))
                {
                    property.TextType = DtTextType.Note;
                }
                else
                {
                    property.TextType = DtTextType.Text;
                }
            }
            else if (IsListProperty(property.Format))
            {
                // Any IList-based format is marked as a list, whatever its element type; formats
                // that are neither string nor list leave TextType as the new object had it.
                property.TextType = DtTextType.List;
            }
            property.CanonicalName = nav.GetAttribute(AttributeNameCanonicalName, string.Empty);
            // The DisplayName attribute is used as a glossary key; when the dictionary has no
            // entry, the key text itself becomes the display name.
            property.DisplayName = getGlossaryDicValue(nav.GetAttribute(AttributeNameDisplayName, string.Empty));
            // Flags are true only for the text TRUE in any letter case; a missing attribute, "yes"
            // or "1" all give false.
            property.IsRequired = TRUE.Equals(nav.GetAttribute(AttributeNameIsRequired, string.Empty), StringComparison.OrdinalIgnoreCase);
            property.IsVisible = TRUE.Equals(nav.GetAttribute(AttributeNameIsVisible, string.Empty), StringComparison.OrdinalIgnoreCase);
            property.IsSearchable = TRUE.Equals(nav.GetAttribute(AttributeNameSearchable, string.Empty), StringComparison.OrdinalIgnoreCase);

            // Only BASIC, in any letter case, marks a basic property; every other value, including
            // a missing attribute, means extension.
            if ("BASIC".Equals(nav.GetAttribute(AttributeNameElrovoImplType, string.Empty), StringComparison.OrdinalIgnoreCase))
            {
                property.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            }
            else
            {
                property.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
            }
            property.IsUserEditable = TRUE.Equals(nav.GetAttribute(AttributeNameUserEditable, string.Empty), StringComparison.OrdinalIgnoreCase);
            property.IsSystemEditable = TRUE.Equals(nav.GetAttribute(AttributeNameSystemEditable, string.Empty), StringComparison.OrdinalIgnoreCase);

            property.DateOnly = TRUE.Equals(nav.GetAttribute(AttributeNameDateOnly, string.Empty), StringComparison.OrdinalIgnoreCase);

            int ownerInt = 0;
            // The attribute is read as an integer and cast straight to the flags enum, with no
            // check that it names defined flags; a missing or non-numeric attribute makes the
            // property belong to both files and folders.
            if (int.TryParse(nav.GetAttribute(AttributeNameOwner, string.Empty), out ownerInt))
            {
                property.Owner = (DtPropertyOwner)ownerInt;
            }
            else
            {
                property.Owner = DtPropertyOwner.FILE | DtPropertyOwner.FOLDER;
            }

            // The value is explicitly left null; this method builds only the property's
            // definition.
            property.Value = null;

            return property;
        }
        /// <summary>
        /// string -> value
        /// </summary>
        /// <param name="i_value">value</param>
        /// <param name="i_convertToType">Type of value</param>
        /// <returns>value</returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {
            // Null text is rejected up front, but an empty string passes and is handled by each
            // type branch.
            if (null == i_value)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }

            if (null == i_convertToType)
            {
                throw CDtArgumentException.NewInstance("Argument i_ConvertToType is null.");
            }

            object returnValue = null;

            // Types are matched exactly, so any type not listed here drops to the list conversion
            // at the end.
            if (i_convertToType.Equals(typeof(string)))
            {
                returnValue = i_value;
            }
            else if (i_convertToType.Equals(typeof(Color)))
            {
                //ARGB hex value as "#FF0A0B0C"
                int A = 0;
                // Fixed offsets expect one leading character followed by eight hex digits:
                // "#FF0A0B0C" splits into FF, 0A, 0B and 0C, giving A=255, R=10, G=11, B=12.
                bool isAParse = int.TryParse(i_value.Substring(1, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out A);
                int R = 0;
                bool isRParse = int.TryParse(i_value.Substring(3, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out R);
                int G = 0;
                bool isGParse = int.TryParse(i_value.Substring(5, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out G);
                int B = 0;
                bool isBParse = int.TryParse(i_value.Substring(7, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out B);
                if (false == isAParse || false == isRParse || false == isGParse || false == isBParse)
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                returnValue = Color.FromArgb(A, R, G, B);
            }
            else if (i_convertToType.Equals(typeof(int)))
            {
                int intValue = 0;
                // A freshly constructed NumberFormatInfo is culture-independent, so the machine's
                // regional settings do not affect parsing; NumberStyles.Integer allows surrounding
                // white space and a leading sign only.
                if (false == int.TryParse(i_value, NumberStyles.Integer, new NumberFormatInfo(), out intValue))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                returnValue = intValue;
            }
            else if (i_convertToType.Equals(typeof(long)))
            {
                long longValue = 0;
                if (false == long.TryParse(i_value, NumberStyles.Integer, new NumberFormatInfo(), out longValue))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                returnValue = longValue;
            }
            else if (i_convertToType.Equals(typeof(double)))
            {
                returnValue = ToDouble(i_value, i_convertToType);
            }
            else if (i_convertToType.Equals(typeof(System.DateTime)) || i_convertToType.Equals(typeof(System.DateTime?)))
            {
                // Empty text leaves null here, and the final null check turns that into a
                // conversion-failure exception, so neither DateTime nor DateTime? accepts empty
                // text.
                if (string.IsNullOrEmpty(i_value))
                {
                    returnValue = null;
                }
                else
                {
                    // Both DateTime and DateTime? receive a UTC DateTime, boxed as a plain
                    // DateTime.
                    returnValue = ToDateTime(i_value, i_convertToType);
                }
            }
            else if (i_convertToType.Equals(typeof(TimeSpan)))
            {
                TimeSpan timeSpan = new TimeSpan();
                // This overload of TimeSpan.TryParse uses the current culture, unlike the numeric
                // branches.
                if (false == TimeSpan.TryParse(i_value, out timeSpan))
                {
                    ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
                }

                returnValue = timeSpan;
            }
            else if (i_convertToType.Equals(typeof(System.Globalization.DateTimeFormatInfo)))
            {
                // Here the type only selects a mode: the text is parsed as UTC, shifted to the
                // local time zone and returned as a string formatted for the installed UI culture,
                // not as a DateTimeFormatInfo.
                returnValue = System.TimeZoneInfo.ConvertTimeFromUtc(ToDateTime(i_value, i_convertToType), System.TimeZoneInfo.Local).ToString(CultureInfo.InstalledUICulture.DateTimeFormat);
            }
            else if (i_convertToType.Equals(typeof(System.Globalization.NumberFormatInfo)))
            {
                // Likewise, the number is parsed culture-independently and handed back as text in
                // the installed UI culture's number format.
                returnValue = ToDouble(i_value, i_convertToType).ToString(CultureInfo.InstalledUICulture.NumberFormat);
            }
            else if (i_convertToType.Equals(typeof(bool)))
            {
                returnValue = ToBoolean(i_value, i_convertToType);
            }
            else
            {
                // Anything not matched above goes to the list conversion, which returns null for
                // unsupported types.
                returnValue = convertStringToItemPropertyListValue(i_value, i_convertToType);
            }

            // A null result, from an empty date or an unsupported type, becomes the
            // conversion-failure exception.
            if (null == returnValue)
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            return returnValue;
        }

        /// <summary>
        /// Elements are separated by Environment.NewLine, so text written with a different line
        /// ending stays a single element. This method returns null for any type not listed,
        /// IList&lt;double&gt; included, and the caller then throws.
        /// </summary>
        private static object convertStringToItemPropertyListValue(string i_value, Type i_convertToType)
        {
            object returnValue = null;
            if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<string>)))
            {
                // String lists keep every piece: "a", NewLine, NewLine, "b" gives three entries
                // with an empty one in the middle.
                returnValue = new System.Collections.Generic.List<string>(i_value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None));
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<long>)))
            {
                string[] longArray = i_value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                System.Collections.Generic.IList<long> longList = new System.Collections.ObjectModel.Collection<long>();
                foreach (string item in longArray)
                {
                    // Empty pieces, such as the one after a trailing newline, are skipped. Each
                    // remaining piece goes through the scalar conversion, which throws on the
                    // first bad element.
                    if (false == string.IsNullOrEmpty(item))
                    {
                        longList.Add((long)ConvertStringToItemPropertyValue(item, typeof(long)));
                    }
                }
                returnValue = longList;
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<System.DateTime>)))
            {
                string[] dataTimeArray = i_value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                System.Collections.Generic.IList<DateTime> dataTimeList = new System.Collections.ObjectModel.Collection<DateTime>();
                foreach (string item in dataTimeArray)
                {
                    if (false == string.IsNullOrEmpty(item))
                    {
                        dataTimeList.Add((DateTime)ConvertStringToItemPropertyValue(item, typeof(DateTime)));
                    }
                }
                returnValue = dataTimeList;
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<System.Nullable<System.DateTime>>)))
            {
                string[] dataTimeArray = i_value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                System.Collections.Generic.IList<DateTime?> dataTimeList = new System.Collections.ObjectModel.Collection<DateTime?>();
                foreach (string item in dataTimeArray)
                {
                    // Unlike the other typed lists, this one keeps empty pieces as null entries so
                    // that positions stay aligned with the text.
                    if (string.IsNullOrEmpty(item))
                    {
                        dataTimeList.Add(null);
                    }
                    else
                    {
                        dataTimeList.Add((DateTime?)ConvertStringToItemPropertyValue(item, typeof(DateTime?)));
                    }
                }
                returnValue = dataTimeList;
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<bool>)))
            {
                string[] boolArray = i_value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                System.Collections.Generic.IList<bool> boolList = new System.Collections.ObjectModel.Collection<bool>();
                foreach (string item in boolArray)
                {
                    if (false == string.IsNullOrEmpty(item))
                    {
                        boolList.Add((bool)ConvertStringToItemPropertyValue(item, typeof(bool)));
                    }
                }
                returnValue = boolList;
            }

            return returnValue;
        }

        /// <summary>
        /// XmlNodeList -> value
        /// </summary>
        /// <param name="i_value">XmlNodeList</param>
        /// <param name="i_convertToType">format</param>
        /// <returns>value</returns>
        internal static object ConvertListToItemPropertyValue(XmlNodeList i_value, Type i_convertToType)
        {
            // Unlike the string path, this one accepts IList<double>, and each node is converted
            // separately, so no newline splitting takes place.
            if (null == i_value)
            {
                throw CDtArgumentException.NewInstance("Argument i_value is null.");
            }

            if (null == i_convertToType)
            {
                throw CDtArgumentException.NewInstance("Argument i_convertToType is null.");
            }

            // The non-generic IList lets one loop fill whichever typed Collection is chosen; type
            // holds the element type passed to the scalar conversion.
            System.Collections.IList list = null;
            Type type = null;
            if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<string>)))
            {
                list = new System.Collections.ObjectModel.Collection<string>();
                type = typeof(string);
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<bool>)))
            {
                list = new System.Collections.ObjectModel.Collection<bool>();
                type = typeof(bool);
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<long>)))
            {
                list = new System.Collections.ObjectModel.Collection<long>();
                type = typeof(long);
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<double>)))
            {
                list = new System.Collections.ObjectModel.Collection<double>();
                type = typeof(double);
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<System.DateTime>)))
            {
                list = new System.Collections.ObjectModel.Collection<System.DateTime>();
                type = typeof(System.DateTime);
            }
            else if (i_convertToType.Equals(typeof(System.Collections.Generic.IList<System.DateTime?>)))
            {
                list = new System.Collections.ObjectModel.Collection<System.DateTime?>();
                type = typeof(System.DateTime?);
            }

            if (null == list)
            {
                // Only the six list types above are accepted; any other type throws before any
                // node is read.
                throw CDtArgumentException.NewInstance("Argument i_value is not defined IList.");
            }

            foreach (XmlNode node in i_value)
            {
                XPathNavigator nav = node.CreateNavigator();
                // The element's first child, normally its text node, supplies the value. An
                // element with no child is recorded as null, or the type's default value for a
                // non-nullable value type, so positions match the XML.
                if (nav.MoveToFirstChild())
                {
                    // For a text node, Value is its text; if the first child is an element
                    // instead, Value is that element's whole text content.
                    list.Add(ConvertStringToItemPropertyValue(nav.Value, type));
                }
                else
                {
                    // For example, a DateTime list gets DateTime's default value and a bool list
                    // gets false, while string and DateTime? lists get null.
                    list.Add(type.IsValueType && null == Nullable.GetUnderlyingType(type) ? Activator.CreateInstance(type) : null);
                }
            }

            return list;
        }

        /// <summary>
        /// Check generic type (must be collection)
        /// </summary>
        /// <param name="i_type">type of value</param>
        /// <returns>list:true, other:false</returns>
        protected static bool IsListProperty(Type i_type)
        {
            // A null type counts as not a list.
            if (null == i_type)
            {
                return false;
            }

            return IsListProperty(i_type.FullName);
        }

        protected static bool IsListProperty(string i_typeName)
        {
            if (null == i_typeName)
            {
                return false;
            }

            // The prefix is IList<int>'s full name cut at the backtick, which is
            // System.Collections.Generic.IList. Any IList`1 name therefore matches in any letter
            // case, whether or not it is assembly-qualified, while List`1 names do not.
            return i_typeName.StartsWith(typeof(System.Collections.Generic.IList<int>).FullName.Remove(typeof(System.Collections.Generic.IList<int>).FullName.IndexOf('`')), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Get type string
        /// </summary>
        /// <param name="i_type">type infomation</param>
        /// <returns>type string</returns>
        protected static string GetTypeName(Type i_type)
        {
            if (i_type == null)
                return string.Empty;

            // Generic types whose full name embeds assembly-qualified arguments are shortened by
            // GetGenericTypeName; other types keep FullName, and a null type gives an empty
            // string.
            return (
                i_type.IsGenericType
                && i_type.FullName.Contains(","))
                ? GetGenericTypeName(i_type.FullName)    // generic Type
                : i_type.FullName;                      // normal Type
        }

        /// <summary>
        /// generic Type string get
        /// </summary>
        /// <param name="i_typeFullName">type string</param>
        /// <returns>generic type string</returns>
        protected static string GetGenericTypeName(string i_typeFullName)
        {
            if (i_typeFullName == null)
                return string.Empty;

            // Everything from the first comma is dropped, and the lost closing brackets are
            // restored by counting opening ones. For example,
            // "System.Collections.Generic.IList`1[[System.String, mscorlib, ...]]" becomes
            // "...IList`1[[System.String", which has two '[' and so gains "]]".
            string fullName = i_typeFullName.Remove(i_typeFullName.IndexOf(','));               // get root type name(ex:"System.Collections.Generic.IList[System.String]")
            int k = fullName.Length - fullName.Replace('['.ToString(), "").Length;                // Count "["

            if (k > 0)                                                                            // "["- "]" 
            {
                for (int i = 0; i < k; i++)
                {
                    fullName += "]";
                }
            }

            return fullName;
        }

        private string getGlossaryDicValue(string i_glId)
        {
            if (null == i_glId)
            {
                throw CDtDMSException.NewInstance("GetGlossaryDicValue:Argument parameter is null");
            }

            // ResourceDictionary's indexer returns null for a missing key, which triggers this
            // fallback; an entry that is not a string comes back as null through the as-cast.
            if (null == GlossaryResourceDictionary[i_glId])                // In the case of nothing to return a given parameter
            {
                return i_glId;
            }
            else
            {
                return GlossaryResourceDictionary[i_glId] as string;
            }
        }

        private static bool ToBoolean(string i_value, Type i_convertToType)
        {
            bool boolValue = false;
            // bool.TryParse accepts only true or false in any letter case, with surrounding white
            // space allowed; "1" and "yes" fail.
            if (false == bool.TryParse(i_value, out boolValue))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            return boolValue;
        }

        private static double ToDouble(string i_value, Type i_convertToType)
        {
            double doubleValue = 0;
            // NumberStyles.Float with culture-independent formatting makes a dot the decimal
            // separator and allows exponents but not thousands separators, so "1.5e3" gives 1500.
            if (false == double.TryParse(i_value, NumberStyles.Float, new NumberFormatInfo(), out doubleValue))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

            return doubleValue;
        }

        private static DateTime ToDateTime(string i_value, Type i_convertToType)
        {
            DateTime dateTimeValue;
            // AssumeUniversal treats text without a zone as UTC, and the parsed result comes back
            // in local time; ToUniversalTime below converts it back, so callers always get a
            // DateTime of kind Utc.
            if (false == System.DateTime.TryParse(i_value, new DateTimeFormatInfo(), System.Globalization.DateTimeStyles.AssumeUniversal, out dateTimeValue))
            {
                ThrowArgumentExceptionTypeConvertFailed(i_value, i_convertToType);
            }

			dateTimeValue = dateTimeValue.ToUniversalTime();
            return dateTimeValue;
        }

        /// <summary>
        /// Always throws, so in every caller the statement after the call runs only when parsing
        /// succeeded. The message carries the raw text and the target type name.
        /// </summary>
        private static void ThrowArgumentExceptionTypeConvertFailed(string i_value, Type i_convertToType)
        {
            if (null == i_convertToType)
            {
                throw CDtArgumentException.NewInstance("Argument i_convertToType is null.");
            }

            throw CDtArgumentException.NewInstance("Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString());
        }

        private static Type GetTypeFromTypeName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
            }

            // Assembly-qualified list names are trimmed first, so the search uses the bare generic
            // name without assembly details.
            if (IsListProperty(typeName) && typeName.Contains(","))
            {
                typeName = GetGenericTypeName(typeName);
            }

            // first try to get the type by name
            Type type = getTypeFromTypeNameCore(typeName);

            if (type == null)
            {
                // If no loaded assembly knows the name and it contains .Color, the lookup runs
                // once more and then falls back to System.Drawing.Color. Any other unknown name
                // returns null, which the caller rejects.
                if (typeName.IndexOf(".Color", 0, typeName.Length, StringComparison.CurrentCulture) != -1)
                {
                    Color empty = Color.Red;
                    empty.IsEmpty.ToString();

                    type = getTypeFromTypeNameCore(typeName);
                    if (type == null)
                    {
                        type = typeof(Color);
                    }
                }
            }

            return type;
        }

        private static Type getTypeFromTypeNameCore(string typeName)
        {
            // Type.GetType given a name without an assembly resolves only against the calling
            // assembly and the core library, and returns null rather than throwing when the name
            // is not found.
            Type type = Type.GetType(typeName);
            if (type == null)
            {
                // Okay, it wasn't part of mscorlib, maybe it's somewhere else
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Only assemblies already loaded into the current AppDomain are searched, in
                    // the order GetAssemblies returns them, and the first match wins.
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
