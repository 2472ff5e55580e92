using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions
{
    /// <summary>
    /// Extensions for the XmlNode class in order to ESeal.
    /// </summary>
    internal static class CDtESealNodeExtensions
    {
        /// <summary>
        /// Gets the ESealId.
        /// </summary>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <returns>Value of attribute (ESealId), if attribute is missing then null.</returns>
        internal static string GetESealID(this XmlNode i_esealNode)
        {
            // Null when the attribute is missing, because default(string) is null.
            return i_esealNode.GetAttributeValue<string>(ESealAttributes.ESealId);
        }

        /// <summary>
        /// Gets the ESeals enumeration.
        /// </summary>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <returns>Value of attribute (ESeals), if attribute is missing then default.</returns>
        internal static ESeals GetESeals(this XmlNode i_esealNode)
        {
            return i_esealNode.GetAttributeValue<ESeals>(ESealAttributes.ESeals);
        }

        /// <summary>
        /// Gets the edit state.
        /// </summary>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <param name="i_tag">Extension point tag.</param>
        /// <returns>Value of node specifing state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static bool GetEditState(this XmlNode i_esealNode, ESealEdits i_tag)
        {
            validationESealNode(i_esealNode);

            bool result = false;
            XmlNode node = i_esealNode.SelectSingleNode(i_tag.ToString());
            if (node != null)
            {
                try
                {
                    // bool.Parse accepts "true" or "false" in any case with surrounding spaces.
                    // Any other text, or a missing element, gives false.
                    result = bool.Parse(node.InnerText);
                }
                catch
                {
                    // exception to no process as , default value is false.
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <typeparam name="T">The type of attribute.</typeparam>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <param name="i_attribute">Attribute for get vlue.</param>
        /// <returns>Value of attribute to T type, if missing or parse failed then (T)default.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static T GetAttributeValue<T>(this XmlNode i_esealNode, ESealAttributes i_attribute)
        {
            validationESealNode(i_esealNode);

            dynamic result = default(T);
            if (i_esealNode != null)
            {
                // ESealAttributes.ESeals becomes "@ESeals", which selects that attribute of this
                // node only.
                string csXPath = string.Format(CultureInfo.InvariantCulture, "@{0}", i_attribute.ToString());
                XmlNode attributeNode = i_esealNode.SelectSingleNode(csXPath);
                if (attributeNode != null)
                {
                    try
                    {
                        Type evalType = typeof(T);

                        if (typeof(ESeals).Equals(evalType))
                        {
                            // Enum.Parse is case-sensitive and also accepts numeric text, so "7"
                            // parses even if no member has that value. Unknown names fall to the
                            // catch and give default.
                            result = Enum.Parse(evalType, attributeNode.InnerText);
                        }
                        else if (typeof(ESeals?).Equals(evalType))
                        {
                            result = (ESeals)Enum.Parse(typeof(ESeals), attributeNode.InnerText);
                        }
                        else if (typeof(string).Equals(evalType))
                        {
                            result = attributeNode.InnerText;
                        }
                        else if (typeof(bool).Equals(evalType))
                        {
                            bool rBool = false;
                            // Unlike GetEditState, an attribute that is present but is not "true"
                            // or "false" reads as true. Only a missing attribute gives false.
                            if (!bool.TryParse(attributeNode.InnerText, out rBool))
                            {
                                rBool = true;
                            }

                            result = rBool;
                        }
                        else if (typeof(bool?).Equals(evalType))
                        {
                            // For bool? any text bool.Parse rejects, including empty, ends in the
                            // catch, so the result is null.
                            result = bool.Parse(attributeNode.InnerText);
                        }
                    }
                    catch
                    {
                        // exception to no process as , default value is (T)default.
                    }
                }
            }

            // A T with no branch above, such as int, always gets default(T) even when the
            // attribute exists.
            return (T)result;
        }

        /// <summary>
        /// Gets the node value.
        /// </summary>
        /// <typeparam name="T">The type of node value.</typeparam>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <param name="i_tag">Extension point tag.</param>
        /// <param name="i_default">The default value.</param>
        /// <returns>Value of node to T type, if missing or parse failed then i_default.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static T GetNodeValue<T>(this XmlNode i_esealNode, ESealTags i_tag, T i_default)
        {
            validationESealNode(i_esealNode);

            dynamic result = i_default;
            XmlNode node = i_esealNode.SelectSingleNode(i_tag.ToString());
            if (node != null)
            {
                try
                {
                    Type evalType = typeof(T);

                    if (typeof(double).Equals(evalType))
                    {
                        // Invariant culture means "2.5" parses as 2.5 on every machine. Empty or
                        // non-numeric text keeps i_default.
                        result = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (typeof(double?).Equals(evalType))
                    {
                        result = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (typeof(string).Equals(evalType))
                    {
                        result = node.InnerText;
                    }
                    else if (typeof(bool).Equals(evalType))
                    {
                        bool rBool = false;
                        if (!bool.TryParse(node.InnerText, out rBool))
                        {
                            // As with attributes, text that is not a boolean reads as true, while
                            // a missing element gives i_default.
                            rBool = true;
                        }

                        result = rBool;
                    }
                    else if (typeof(bool?).Equals(evalType))
                    {
                        result = bool.Parse(node.InnerText);
                    }
                    else if (typeof(System.DateTime).Equals(evalType))
                    {
                        // Matches the invariant format SetNodeValue writes. That general format
                        // has no fractional seconds, so a value read back is cut to whole seconds.
                        result = DateTime.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                    // exception to no process as , default value is i_default.
                }
            }

            // A T with no branch above returns i_default unchanged even when the element exists.
            return (T)result;
        }

        /// <summary>
        /// Sets the edit state.
        /// </summary>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <param name="i_tag">Extension point tag.</param>
        /// <param name="i_state">A value of need state.</param>
        internal static void SetEditState(this XmlNode i_esealNode, ESealEdits i_tag, bool i_state)
        {
            validationESealNode(i_esealNode);

            XmlNode node = i_esealNode.SelectSingleNode(i_tag.ToString());
            if (node == null)
            {
                XmlDocument doc = i_esealNode.OwnerDocument;
                if (doc == null)
                {
                    InvalidDataException exception = new InvalidDataException("i_esealNode have not owner document.");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
                    throw exception;
                }

                // A missing state element is created in no namespace and appended after the
                // existing children.
                node = doc.CreateNode(XmlNodeType.Element, i_tag.ToString(), null);
                i_esealNode.AppendChild(node);
            }

            // bool.ToString gives "True" or "False", which GetEditState's bool.Parse reads back.
            node.InnerText = i_state.ToString();
        }

        /// <summary>
        /// Setss the node value.
        /// </summary>
        /// <typeparam name="T">The type of value.</typeparam>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <param name="i_tag">Extension point tag.</param>
        /// <param name="i_value">A value of node assign.</param>
        internal static void SetNodeValue<T>(this XmlNode i_esealNode, ESealTags i_tag, T i_value)
        {
            validationESealNode(i_esealNode);

            dynamic value = i_value;
            XmlNode node = i_esealNode.SelectSingleNode(i_tag.ToString());
            if (node == null)
            {
                XmlDocument doc = i_esealNode.OwnerDocument;
                if (doc == null)
                {
                    InvalidDataException exception = new InvalidDataException("i_esealNode have not owner document.");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
                    throw exception;
                }

                node = doc.CreateNode(XmlNodeType.Element, i_tag.ToString(), null);
                i_esealNode.AppendChild(node);
            }

            Type evalType = typeof(T);

            if (typeof(double).Equals(evalType))
            {
                // Written with invariant culture so GetNodeValue, which parses with invariant
                // culture, reads it back on any locale.
                node.InnerText = value.ToString(CultureInfo.InvariantCulture);
            }
            else if (typeof(DateTime).Equals(evalType))
            {
                node.InnerText = value.ToString(CultureInfo.InvariantCulture);
            }
            else if (typeof(string).Equals(evalType))
            {
                node.InnerText = value;
            }
            else
            {
                // Other types use ToString() in the current culture; bool writes "True" or
                // "False", which the boolean readers accept.
                node.InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Reassigns the id of ESeal.
        /// </summary>
        /// <param name="i_esealNode">As source XmlNode.</param>
        /// <returns>A new ESealId string.</returns>
        internal static string ReassignESealID(this XmlNode i_esealNode)
        {
            validationESealNode(i_esealNode);

            string ret = null;
            // Only an existing ESealId attribute is replaced. Without one the node is left as it
            // is and null is returned.
            XmlNode attribute = i_esealNode.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());
            if (attribute != null)
            {
                // Guid.ToString() gives the 36-character hyphenated form.
                ret = System.Guid.NewGuid().ToString();
                attribute.Value = ret;
            }

            return ret;
        }

        /// <summary>
        /// Uns the regist ESeal.
        /// </summary>
        /// <param name="i_esealNode">As source XmlNode.</param>
        internal static void UnRegistESeal(this XmlNode i_esealNode)
        {
            validationESealNode(i_esealNode);

            if (i_esealNode != null)
            {
                // Registered is written only when it currently reads true, so no Registered
                // element is created on a node that lacks one.
                if (i_esealNode.GetEditState(ESealEdits.Registered))
                {
                    i_esealNode.SetEditState(ESealEdits.Registered, false);
                }

                // The node is only marked Removed, creating that element if needed; it stays in
                // the document and is not detached.
                i_esealNode.SetEditState(ESealEdits.Removed, true);
            }
        }

        /// <summary>
        /// Gets the ESeal elements under stamp.
        /// </summary>
        /// <param name="i_stampNode">As source node.</param>
        /// <param name="i_root">ESeals root tag to ESeal group.</param>
        /// <param name="i_requirements">Requirements for select.</param>
        /// <returns>If grouping is none , is a top ESeal XmlNode.</returns>
        internal static XmlNodeList GetESealElements(this XmlNode i_stampNode, RootTags i_root, params object[] i_requirements)
        {
            // Each overload only turns its enum into the tag name; the node must be an XmlDocument
            // or an ESeal element.
            return getESealElements(i_stampNode, i_root.ToString(), i_requirements);
        }

        /// <summary>
        /// Gets the ESeal elements under stamp.
        /// </summary>
        /// <param name="i_stampNode">As source node.</param>
        /// <param name="i_tag">Extension point tag.</param>
        /// <param name="i_requirements">Requirements for select.</param>
        /// <returns>ESeals XmlNodes.</returns>
        internal static XmlNodeList GetESealElements(this XmlNode i_stampNode, ESealTags i_tag, params object[] i_requirements)
        {
            return getESealElements(i_stampNode, i_tag.ToString(), i_requirements);
        }

        /// <summary>
        /// Gets the registered elements under stamp.
        /// </summary>
        /// <param name="i_stampNode">As source node.</param>
        /// <param name="i_edit">Extension point tag.</param>
        /// <param name="i_requirements">Requirements for select.</param>
        /// <returns>Registered stamps XmlNode.</returns>
        internal static XmlNodeList GetESealElements(this XmlNode i_stampNode, ESealEdits i_edit, params object[] i_requirements)
        {
            return getESealElements(i_stampNode, i_edit.ToString(), i_requirements);
        }

        /// <summary>
        /// Only an element whose qualified name is exactly "ESeal" passes, compared
        /// case-sensitively, so a prefixed name fails. A null node throws NullReferenceException on
        /// the first line rather than InvalidDataException.
        /// </summary>
        private static void validationESealNode(XmlNode i_esealNode)
        {
            if (i_esealNode.NodeType != XmlNodeType.Element
                || !i_esealNode.Name.Equals(RootTags.ESeal.ToString()))
            {
                InvalidDataException exception = new InvalidDataException("i_esealNode is not valid ESeal node.");
                CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
                throw exception;
            }
        }

        /// <summary>
        /// The query is built as text. From an XmlDocument the path is absolute, for example tag
        /// Registered gives "/iWDTESeal/ESeal/Registered", and tag ESeal gives "/iWDTESeal/ESeal".
        /// From an ESeal element it is the relative child name. An empty tag selects "*", which
        /// from a document matches only the root element.
        /// </summary>
        private static XmlNodeList getESealElements(XmlNode i_esealNode, string i_tag, params object[] i_requirements)
        {
            bool rootNode = true;
            if (!(i_esealNode is XmlDocument))
            {
                validationESealNode(i_esealNode);
                rootNode = false;
            }

            XmlNodeList processNodes = null;

            if (i_esealNode != null)
            {
                System.Text.StringBuilder xPathBuilder = new System.Text.StringBuilder();

                // Tags .............
                if (!string.IsNullOrEmpty(i_tag))
                {
                    if (rootNode)
                    {
                        xPathBuilder.Append("/iWDTESeal/");

                        if (!i_tag.Equals(RootTags.ESeal.ToString()))
                        {
                            xPathBuilder.Append(RootTags.ESeal.ToString()).Append("/");
                        }
                    }

                    xPathBuilder.Append(i_tag);
                }
                else
                {
                    xPathBuilder.Append("*");
                }

                // Requirements .........
                if (i_requirements != null && i_requirements.Length > 0)
                {
                    xPathBuilder.Append("[");

                    System.Collections.Generic.IList<int> combinationIndex = new System.Collections.Generic.List<int>();
                    for(int i = 0 ; i < i_requirements.Length; i++)
                    {
                        if (!combinationIndex.Contains(i))
                        {
                            object requirement = i_requirements[i];

                            // A null entry throws NullReferenceException here. Entries must be
                            // string, ESeals, ESealTags or ESealEdits; any other type adds nothing
                            // but still gets " and ", which leaves an empty operand in the
                            // expression.
                            System.Type requirementType = requirement.GetType();

                            if (typeof(string).Equals(requirementType))
                            {
                                // Strings are copied in as raw XPath predicate text, not as
                                // values, so quotes and operators in them take effect.
                                xPathBuilder.Append(requirement as string);
                            }
                            else if (typeof(ESeals).Equals(requirementType))
                            {
                                // Is combinations
                                System.Text.StringBuilder esealsQueue = new System.Text.StringBuilder();
                                bool hasCombination = false;
                                // Every ESeals value from this index on goes into one OR group,
                                // and their indexes are recorded so the outer loop skips them.
                                // Values X and Y plus the string "@Foo" give "[(@ESeals='X' or
                                // @ESeals='Y' ) and @Foo ]", whatever order they were passed in.
                                for(int c = i; c < i_requirements.Length; c++)
                                {
                                    if (typeof(ESeals).Equals(i_requirements[c].GetType()))
                                    {
                                        esealsQueue.AppendFormat(
                                            CultureInfo.InvariantCulture, "@{0}='{1}' or ", ESealAttributes.ESeals.ToString(), i_requirements[c].ToString());
                                        combinationIndex.Add(c);
                                        hasCombination = true;
                                    }
                                }

                                // remove last or
                                esealsQueue.Remove(esealsQueue.Length - 4, 3);

                                // Enclose in brackets.
                                if (hasCombination)
                                {
                                    esealsQueue.Insert(0, "(");
                                    esealsQueue.Append(") ");
                                }

                                // Trimming drops " or" and keeps one trailing space. The final
                                // trim drops " and" the same way, so the spaces before ")" and "]"
                                // are expected and valid XPath.
                                xPathBuilder.Append(esealsQueue.ToString());
                            }
                            else if (typeof(ESealTags).Equals(requirementType))
                            {
                                // An enum name used alone is an XPath name test, true when the
                                // node has a child element of that name.
                                xPathBuilder.Append(requirement.ToString());
                            }
                            else if (typeof(ESealEdits).Equals(requirementType))
                            {
                                xPathBuilder.Append(requirement.ToString());
                            }

                            // After a one conditional statements and.
                            xPathBuilder.Append(" and ");
                        }
                    }

                    if (i_requirements.Length > 0)
                    {
                        // After conditional statements last,  and.
                        xPathBuilder.Remove(xPathBuilder.Length - 5, 4);
                    }

                    xPathBuilder.Append("]");
                }

                // Do...........
                processNodes = i_esealNode.SelectNodes(xPathBuilder.ToString());
            }

            return processNodes;
        }
    }
}
