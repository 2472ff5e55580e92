/*
 * Holds input restriction rules read from an XML node, namely maximum lengths and three sets of
 * string checks for characters, whole strings and file extensions, and validates strings against
 * them. A node passed to the constructor or to loadRestrictXmlFile is split by element name, and
 * createStringCheckData turns each check section into a CDtStringCheckData. CanUseCharacter or
 * CanUseCharacterWithoutExtension then run checkUseCharOrString on those sets and throw a
 * category-specific exception when a string is rejected. The ignore-case flag and culture given at
 * construction govern length parsing and case folding for later checks.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Common.Utility
{
    public class CDtPropertyRules
    {
        /// <summary>
        /// The item node last parsed by the XML constructor; loadRestrictXmlFile does not update
        /// it.
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Utilities.Restrict");
        private XmlNode m_itemNode = null;
        private int m_maxLength = 0;
        /// <summary>
        /// Set only by parseRestrictXml, from length.withoutextension.max; loadRestrictXmlFile
        /// leaves it unchanged.
        /// </summary>
        private int m_maxLengthWithoutExtension = 0;
        /// <summary>
        /// Set only by parseRestrictXml, from length.extension.max.
        /// </summary>
        private int m_maxExtensionLength = 0;
        private CDtStringCheckData m_charCheckData = null;
        private CDtStringCheckData m_stringCheckData = null;
        private CDtStringCheckData m_extensionCheckData = null;
        private bool m_ignoreCase = false;
        /// <summary>
        /// Used for parsing length values and for lower-casing in the part and continuous checks;
        /// the prefix, suffix and exact checks compare with the invariant culture regardless.
        /// </summary>
        private CultureInfo m_cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPropertyRules()
        {
            // Holds -1 until a length.max element is read, replacing the field initializer's 0.
            this.m_maxLength = -1;
            this.m_ignoreCase = false;
            // Each check set starts as a default-constructed CDtStringCheckData, so the properties
            // return an object even when no XML is parsed.
            this.m_charCheckData = new CDtStringCheckData();
            this.m_stringCheckData = new CDtStringCheckData();
            this.m_extensionCheckData = new CDtStringCheckData();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPropertyRules(IXPathNavigable i_xmlNode, bool i_ignoreCase)
            : this()
        {
            try
            {
                m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The flag is set before parsing. The culture stays invariant here, so length
                // values in the XML are read with invariant number formatting.
                this.m_ignoreCase = i_ignoreCase;
                // A navigable that is not an XmlNode is ignored, leaving the defaults from the
                // parameterless constructor.
                XmlNode node = i_xmlNode as XmlNode;
                if (node != null)
                {
                    this.m_itemNode = node;
                    this.parseRestrictXml();
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPropertyRules(bool i_ignoreCase, CultureInfo i_culture)
            : this()
        {
            try
            {
                m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                this.m_ignoreCase = i_ignoreCase;
                // No XML is parsed here; rules are loaded afterwards through loadRestrictXmlFile,
                // which then reads lengths with this culture.
                this.m_cultureInfo = i_culture;
            }
            finally
            {
                m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        public CDtStringCheckData CharCheckData { get { return this.m_charCheckData; } }
        public CDtStringCheckData StringCheckData { get { return this.m_stringCheckData; } }
        public CDtStringCheckData ExtensionCheckData { get { return this.m_extensionCheckData; } }
        public int MaxLength { get { return this.m_maxLength; } }
        public int MaxLengthWithoutExtension { get { return this.m_maxLengthWithoutExtension; } }
        public int MaxExtensionLength { get { return this.m_maxExtensionLength; } }
        /// <summary>
        /// Parse Reastrict XML
        /// </summary>
        private void parseRestrictXml()
        {
            if (this.m_itemNode != null)
            {
                XmlNode charCheckNode = null;
                XmlNode strCheckNode = null;
                XmlNode extCheckNode = null;
                // It is to divide it into parts of character and character string check.
                foreach (XmlNode node in this.m_itemNode.ChildNodes)
                {
                    // length.max is taken only when it has exactly one child, its text; the other
                    // length elements below read FirstChild without that check. Convert.ToInt32
                    // throws on text that is not an integer.
                    if ("length.max".Equals(node.Name) && node.ChildNodes.Count == 1)
                    {
                        XmlNode childNode = node.FirstChild;
                        this.m_maxLength = System.Convert.ToInt32(childNode.Value, this.m_cultureInfo);
                    }
                    else if ("character.check".Equals(node.Name))
                    {
                        charCheckNode = node;
                    }
                    else if ("string.check".Equals(node.Name))
                    {
                        strCheckNode = node;
                    }
                    else if ("extension".Equals(node.Name) || "extention".Equals(node.Name))
                    {
                        extCheckNode = node;
                    }
                    else if ("length.withoutextension.max".Equals(node.Name))
                    {
                        //The case that information item doesn't have extension.  
                        XmlNode childNode = node.FirstChild;
                        this.m_maxLengthWithoutExtension = System.Convert.ToInt32(childNode.Value, this.m_cultureInfo);
                    }
                    else if ("length.extension.max".Equals(node.Name))
                    {
                        //The case that information item has extension.

                        
                        XmlNode childNode = node.FirstChild;
                        this.m_maxExtensionLength = System.Convert.ToInt32(childNode.Value, this.m_cultureInfo);
                    }
                }
                // Sections absent from the XML are passed as null and so replaced by default check
                // data, discarding anything set earlier.
                this.m_charCheckData = createStringCheckData(charCheckNode);
                this.m_stringCheckData = createStringCheckData(strCheckNode);
                this.m_extensionCheckData = createStringCheckData(extCheckNode);
            }
        }
        /// <summary>
        /// Create StringCheckData
        /// </summary>
        private static CDtStringCheckData createStringCheckData(IXPathNavigable i_xmlNode)
        {
            CDtStringCheckData item = new CDtStringCheckData();
            XmlNode node = i_xmlNode as XmlNode;
            // Defaults to reject mode when the action attribute is missing or holds any value
            // other than accept.
            bool checkMode = false;
            if (node != null)
            {
                XmlNode actAtr = node.Attributes.GetNamedItem("action");
                if (actAtr != null)
                {
                    if ("reject".Equals(actAtr.Value))
                    {
                        checkMode = false;
                    }
                    else if ("accept".Equals(actAtr.Value))
                    {
                        checkMode = true;
                    }
                }
                Collection<String> preCheckStrs = new Collection<string>();
                Collection<String> postCheckStrs = new Collection<string>();
                Collection<String> partCheckStrs = new Collection<string>();
                Collection<String> perfCheckStrs = new Collection<string>();
                Collection<String> contCheckStrs = new Collection<string>();
                String codeCheckStr = string.Empty;
                // Only format children with a type attribute and exactly one child node count.
                // Unknown types are ignored, and for code the last value wins.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("format".Equals(childNode.Name))
                    {
                        XmlNode typeAttr = childNode.Attributes.GetNamedItem("type");
                        if (typeAttr != null && childNode.ChildNodes.Count == 1)
                        {
                            // After HTML decoding, any literal "&#x00;" that is still present
                            // becomes a NUL character, since XML 1.0 cannot hold NUL directly.
                            String strVal = WebUtility.HtmlDecode(childNode.FirstChild.Value);
                            strVal = strVal.Replace("&#x00;", System.Convert.ToChar(0).ToString());
                            if ("pre".Equals(typeAttr.Value))
                            {
                                preCheckStrs.Add(strVal);
                            }
                            else if ("post".Equals(typeAttr.Value))
                            {
                                postCheckStrs.Add(strVal);
                            }
                            else if ("part".Equals(typeAttr.Value))
                            {
                                partCheckStrs.Add(strVal);
                            }
                            else if ("perf".Equals(typeAttr.Value))
                            {
                                perfCheckStrs.Add(strVal);
                            }
                            else if ("cont".Equals(typeAttr.Value))
                            {
                                contCheckStrs.Add(strVal);
                            }
                            else if ("code".Equals(typeAttr.Value))
                            {
                                codeCheckStr = strVal;
                            }
                        }
                    }
                }
                // Argument order is check mode, then the pre, post, part, perf and cont lists,
                // then the code string.
                item = new CDtStringCheckData(checkMode,
                                                    preCheckStrs, postCheckStrs, partCheckStrs, perfCheckStrs, contCheckStrs, codeCheckStr);
            }
            // For a null section this is the default-constructed object created at the start.
            return item;
        }
        /// <summary>
        /// Categories are tried in a fixed order: part, prefix, suffix, continuous, exact. The
        /// first category that matches decides: accept mode returns at once, and reject mode throws
        /// that category's exception listing its configured strings. A string matching no category
        /// returns normally in either mode. Example in reject mode with part ".." and prefix "-":
        /// "-a..b" throws CDtInvalidPartStringException, since the part test runs first.
        /// </summary>
        private void checkUseCharOrString(CDtStringCheckData i_checkData, String i_str)
        {
            if (i_checkData == null)
            {
                return;
            }
            if (containsRestrictPartData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                throw new CDtInvalidPartStringException(createRestrictData(i_checkData.PartCheckStrings, " "));
            }
            if (containsRestrictPrefixData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                throw new CDtInvalidPrefixStringException(createRestrictData(i_checkData.PreCheckStrings, " "));
            }
            if (containsRestrictSuffixData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                throw new CDtInvalidPostfixStringException(createRestrictData(i_checkData.PostCheckStrings, " "));
            }
            if (containsRestrictContData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                throw new CDtInvalidContinuedStringException(createRestrictData(i_checkData.ContCheckStrings, " "));
            }
            if (containsRestrictPerfData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                throw new CDtInvalidPerfectStringException(createRestrictData(i_checkData.PerfCheckStrings, " "));
            }
        }
        /// <summary>
        /// Substring test. With ignore case, both sides are lower-cased with m_cultureInfo and then
        /// compared ordinally by Contains. An empty configured string matches every input.
        /// </summary>
        private bool containsRestrictPartData(CDtStringCheckData i_checkData, String i_str)
        {
            String checkStr = i_str;
            if (m_ignoreCase)
            {
                checkStr = i_str.ToLower(this.m_cultureInfo);
            }
            foreach (String restrictPartStr in i_checkData.PartCheckStringsAll)
            {
                String restrictStr = restrictPartStr;
                if (m_ignoreCase)
                {
                    restrictStr = restrictPartStr.ToLower(this.m_cultureInfo);
                }
                if (checkStr.Contains(restrictStr))
                {
                    return true;
                }
            }
            return false;
        }
        private bool containsRestrictPrefixData(CDtStringCheckData i_checkData, String i_str)
        {
            // The comparison uses the invariant culture, independent of m_cultureInfo; ignore case
            // switches only case sensitivity.
            StringComparison comparison = (m_ignoreCase.Equals(true) ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
            foreach (String restrictPrefixStr in i_checkData.PreCheckStringsAll)
            {
                if (i_str.StartsWith(restrictPrefixStr, comparison))
                {
                    return true;
                }
            }
            return false;
        }
        private bool containsRestrictSuffixData(CDtStringCheckData i_checkData, String i_str)
        {
            StringComparison comparison = (m_ignoreCase.Equals(true) ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
            foreach (String restrictSuffixStr in i_checkData.PostCheckStringsAll)
            {
                if (i_str.EndsWith(restrictSuffixStr, comparison))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when the input consists only of characters from one configured string, in any order
        /// and count. Example: configured "._" matches ".._." since Trim removes every character,
        /// but not "a..", which leaves "a". Empty or null input never matches.
        /// </summary>
        private bool containsRestrictContData(CDtStringCheckData i_checkData, String i_str)
        {
            String checkStr = i_str;
            if (String.IsNullOrEmpty(i_str))
            {
                return false;
            }
            if (m_ignoreCase)
            {
                checkStr = i_str.ToLower(this.m_cultureInfo);
            }
            foreach (String restrictContStr in i_checkData.ContCheckStringsAll)
            {
                String restrictStr = restrictContStr;
                if (m_ignoreCase)
                {
                    restrictStr = restrictContStr.ToLower(this.m_cultureInfo);
                }
                if (String.IsNullOrEmpty(checkStr.Trim(restrictStr.ToCharArray())))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Whole-string equality with the chosen comparison; the first equal configured string
        /// returns true.
        /// </summary>
        private bool containsRestrictPerfData(CDtStringCheckData i_checkData, String i_str)
        {
            StringComparison comparison = (m_ignoreCase.Equals(true) ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
            foreach (String restrictPerfectStr in i_checkData.PerfCheckStringsAll)
            {
                if (String.Compare(restrictPerfectStr, i_str, comparison) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Joins the configured strings for an exception message, skipping single-character control
        /// strings such as the NUL produced from "&amp;#x00;". Example: "a", NUL and "b" with
        /// separator " " give "a b". The separator is added only once the result is non-empty, so
        /// leading empty strings add nothing.
        /// </summary>
        private static String createRestrictData(Collection<String> i_checkStrings, String i_separator)
        {
            String result = String.Empty;
            foreach (String checkStr in i_checkStrings)
            {
                if (checkStr.Length == 1 && Char.IsControl(System.Convert.ToChar(checkStr, System.Threading.Thread.CurrentThread.CurrentCulture)))
                {
                    continue;
                }
                if (String.IsNullOrEmpty(result))
                {
                    result += checkStr;
                }
                else
                {
                    result = result + i_separator + checkStr;
                }
            }
            return result;
        }
        /// <summary>
        /// load the restict XML file.
        /// </summary>
        public void loadRestrictXmlFile(IXPathNavigable i_xmlNode)
        {
            // Re-parses only length.max and the three check sections; the two extension length
            // limits and m_itemNode keep their previous values. Length text is parsed with
            // m_cultureInfo.
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                XmlNode charCheckNode = null;
                XmlNode strCheckNode = null;
                XmlNode extCheckNode = null;
                // It is to divide it into parts of character and character string check.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("length.max".Equals(childNode.Name) && childNode.ChildNodes.Count == 1)
                    {
                        XmlNode lengthTextNode = childNode.FirstChild;
                        this.m_maxLength = System.Convert.ToInt32(lengthTextNode.Value, this.m_cultureInfo);
                    }
                    else if ("character.check".Equals(childNode.Name))
                    {
                        charCheckNode = childNode;
                    }
                    else if ("string.check".Equals(childNode.Name))
                    {
                        strCheckNode = childNode;
                    }
                    else if ("extension".Equals(childNode.Name) || "extention".Equals(childNode.Name))
                    {
                        extCheckNode = childNode;
                    }
                }
                // Missing sections reset the matching check data to defaults, so a second call
                // replaces the first instead of merging with it.
                this.m_charCheckData = createStringCheckData(charCheckNode);
                this.m_stringCheckData = createStringCheckData(strCheckNode);
                this.m_extensionCheckData = createStringCheckData(extCheckNode);
            }
        }
        /// <summary>
        /// Runs the character and string checks on the whole input, then the extension checks on
        /// the extension alone. A rejection from the first two propagates unchanged.
        /// </summary>
        public void CanUseCharacter(String i_str)
        {
            this.checkUseCharOrString(this.m_charCheckData, i_str);
            this.checkUseCharOrString(this.m_stringCheckData, i_str);

            // Path.GetExtension returns the last dot and what follows, and the dots are trimmed:
            // "report.tar.gz" gives "gz", and a name without a dot gives an empty string.
            String extension = System.IO.Path.GetExtension(i_str).TrimStart(new char[] { '.' });
            try
            {
                // Every category exception from the extension check is rethrown as
                // CDtInvalidExtensionException built from the original, so callers see one type
                // for extension failures.
                this.checkUseCharOrString(this.m_extensionCheckData, extension);
            }
            catch (CDtInvalidPrefixStringException exp)
            {
                throw new CDtInvalidExtensionException(exp);
            }
            catch (CDtInvalidPostfixStringException exp)
            {
                throw new CDtInvalidExtensionException(exp);
            }
            catch (CDtInvalidPartStringException exp)
            {
                throw new CDtInvalidExtensionException(exp);
            }
            catch (CDtInvalidContinuedStringException exp)
            {
                throw new CDtInvalidExtensionException(exp);
            }
            catch (CDtInvalidPerfectStringException exp)
            {
                throw new CDtInvalidExtensionException(exp);
            }
        }
        /// <summary>
        /// Same as CanUseCharacter without the extension step, for values that have no file
        /// extension.
        /// </summary>
        public void CanUseCharacterWithoutExtension(String i_str)
        {
            this.checkUseCharOrString(this.m_charCheckData, i_str);
            this.checkUseCharOrString(this.m_stringCheckData, i_str);
        }
        /// <summary>
        /// Replaces each line break with the code string from the character check section. \r\n is
        /// listed first so it is replaced as one unit: with code "|", "a\r\nb\nc" becomes "a|b|c".
        /// With no code string, the input is returned unchanged.
        /// </summary>
        public String ReplaceNewLine(String i_codeCheckValue)
        {
            if (!String.IsNullOrEmpty(this.m_charCheckData.CodeCheckString))
            {
                return System.Text.RegularExpressions.Regex.Replace(i_codeCheckValue, @"\r\n|\r|\n", this.m_charCheckData.CodeCheckString);
            }
            return i_codeCheckValue;
        }
    }
}
