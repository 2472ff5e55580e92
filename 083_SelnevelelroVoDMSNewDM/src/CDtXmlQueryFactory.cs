/*
 * Builds CAML XML fragments for list-item requests: the Where filter, Query, ViewFields,
 * QueryOptions and ViewAttributes nodes for reads, and a Batch element for updates. Each element
 * comes from the one shared static XmlDocument s_doc, so every returned node is owned by that
 * document. A search condition reaches the XML by this path: CreateWhereNode adds an optional file
 * or folder filter, CreateConditionListNode turns the operand and operator list into nested
 * logical nodes, and CreateConditionNode pairs an operator with a FieldRef and a typed Value.
 * Numbers are written with the shared s_numFormat, and dates go through the caller's converter.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Fabric class for query of CAML to GetListitems.
    /// </summary>
    internal class CDtXmlQueryFactory
    {
        /// <summary>
        /// Each member maps to the Scope attribute of the same name in CreateViewAttributesNode;
        /// None leaves the attribute off.
        /// </summary>
        public enum DtListsSearchScope
        {
            None, //none
            FilesOnly, //file
            Recursive, //file, folder
            RecursiveAll, //file, folder, subfolder
        }

        private CDtXmlQueryFactory()
        {
        }

        /// <summary>
        /// create query of both Conditions.
        /// </summary>
        private static XmlElement CreateConditionListNode(CDtSearchValueList list, CDtDateTimeConvertor converter)
        {
            // Holds the node built from the latest operand until an operator string or the end of
            // the list places it under a logical node.
            XmlElement item = null;
            CDtLogicalOperatorNode parent = null;
            foreach (var node in list)
            {
                // A string entry is an operator name. The operand just before it is attached to
                // the current logical node, and a different operator wraps the whole tree so far.
                // For example, [A, "And", B, "Or", C] gives And(A, B) and then Or(And(A, B), C).
                if (node is String)
                {
                    if (parent == null)
                    {
                        parent = new CDtLogicalOperatorNode(s_doc, node.ToString());
                    }
                    parent.AppendChild(item);
                    if (!parent.GetElement().Name.Equals(node.ToString(), System.StringComparison.OrdinalIgnoreCase))
                    {
                        var outerParent = new CDtLogicalOperatorNode(s_doc, node.ToString());
                        outerParent.AppendChild(parent);
                        parent = outerParent;
                    }
                    item = null;
                }
                // An operand only replaces item here; it is placed when the next operator or the
                // end of the list is reached.
                if (node is CDtSearchData)
                {
                    item = CreateConditionNode((CDtSearchData)node, converter);
                }
                if (node is CDtSearchValueList)
                {
                    // Nested lists recurse, so a parenthesised group becomes a single operand of
                    // the outer operator.
                    item = CreateConditionListNode((CDtSearchValueList)node, converter);
                }
            }
            // With no operator strings in the list, the only result is the node built from the
            // last entry, so a single condition comes back unwrapped.
            if (parent == null)
            {
                return item;
            }

            // The last operand after the final operator is still pending and must be attached, or
            // it would be lost.
            if (item != null)
            {
                parent.AppendChild(item);
            }
            return parent.GetElement();
        }
        /// <summary>
        /// Create query of Condition.
        /// </summary>
        private static XmlElement CreateConditionNode(CDtSearchData condition, CDtDateTimeConvertor converter)
        {
            // The CDtSearchData becomes a comparison element whose children are the FieldRef and
            // then the Value, in that order.
            XmlElement ret = CreateSearchOperatorNode(condition.SearchOperator);
            var fieldRefNode = CreateFieldRefNode(condition.ItemProperty);
            var valueNode = CreateValueNode(condition.ItemProperty, converter);

            ret.AppendChild(fieldRefNode);
            ret.AppendChild(valueNode);

            return ret;
        }
        /// <summary>
        /// Create Xml node of fieldRef.
        /// </summary>
        private static XmlElement CreateFieldRefNode(CDtItemProperty i_property)
        {
            // [reference]DOCUMENT.OBJECT.GetListItems.SDK20070918.031
            //<FieldRef Name='CWSFileSize' Type='Integer'>

            XmlElement fieldRef = s_doc.CreateElement("FieldRef");

            // The CanonicalName is the server-side internal field name that the query matches
            // against.
            fieldRef.SetAttribute("Name", i_property.CanonicalName);

            return fieldRef;
        }
        /// <summary>
        /// Create Xml node of value.
        /// </summary>
        private static XmlNode CreateValueNode(CDtItemProperty property, CDtDateTimeConvertor converter)
        {
            XmlElement valueTag = s_doc.CreateElement("Value");
            string value = string.Empty;
            // The Type attribute and the text form depend on the property's runtime Format type
            // name, so a new value type falls through to plain Text with ToString().
            switch (property.Format.FullName)
            {
                case "System.DateTime":
                    valueTag.SetAttribute("Type", "DateTime");
                    // No conversion from UTC to local time, to sync with CWS.
                    value = converter.Parse(((DateTime)property.Value));
                    break;
                case "System.Int64":
                case "System.Double":
                    // s_numFormat is a fresh NumberFormatInfo, not tied to any culture, so 1234.5
                    // is written as "1234.5" even when the current culture uses a comma decimal
                    // separator.
                    value = Convert.ToString(property.Value, s_numFormat);
                    valueTag.SetAttribute("Type", "Number");
                    break;
                case "Selnevel.elroVo.Common.Data.DtItemType":
                    // DtItemType is sent as "0" or "1" Text, the same values that
                    // addFileFolderCondition compares with FSObjType.
                    value = createItemTypeValue((DtItemType)property.Value);
                    valueTag.SetAttribute("Type", "Text");
                    break;
                case "System.Drawing.Color":
                    // A Color-formatted property may hold a value that is not a Color; such values
                    // fall back to ToString().
                    if (property.Value is Color)
                    {
                        value = createColorValue((Color)property.Value);
                    }
                    else
                    {
                        value = property.Value.ToString();
                    }
                    valueTag.SetAttribute("Type", "Text");
                    break;
                default://Text
                    valueTag.SetAttribute("Type", "Text");
                    value = property.Value.ToString();
                    break;
            }
            XmlNode valueNode = s_doc.CreateTextNode(value);

            valueTag.AppendChild(valueNode);

            return valueTag;
        }
        private static String createItemTypeValue(DtItemType type)
        {
            // Itemtype as string to sync with CWS
            switch (type)
            {
                // Only FILE and FOLDER have server codes; any other type throws instead of
                // producing a query.
                case DtItemType.FILE:
                    return "0";
                case DtItemType.FOLDER:
                    return "1";
                default:
                    throw CDtDMSNotImplementedException.NewInstance("You must use fileType 'File' or 'Folder'.");
            }
        }
        private static String createColorValue(System.Drawing.Color color)
        {
            Color occurencesColor = color;
            // Written as #AARRGGBB in hex; for example, alpha 255 with RGB 16, 32, 48 gives
            // "#FF102030".
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", occurencesColor.A, occurencesColor.R, occurencesColor.G, occurencesColor.B);
        }

        private static XmlElement CreateSearchOperatorNode(DtSearchOperator i_operator)
        {
            // [reference]DOCUMENT.OBJECT.GetListItems.SDK20070918.030
            //https://msdn.microsoft.com/en-us/library/office/ms467521(v=office.12).aspx

            XmlElement @operator = null;
            // Operators map to CAML comparison element names: StartWith becomes BeginsWith and
            // Equals becomes Eq.
            switch (i_operator)
            {
                case DtSearchOperator.Contains:
                    @operator = s_doc.CreateElement("Contains");
                    break;
                case DtSearchOperator.EndWith:
                    // EndWith has no element here and throws CDtDMSNotImplementedException.
                    throw CDtDMSNotImplementedException.NewInstance("You can't use 'EndWith' Operator yet.");
                case DtSearchOperator.Equals:
                    @operator = s_doc.CreateElement("Eq");
                    break;
                case DtSearchOperator.GreaterThan:
                    @operator = s_doc.CreateElement("Gt");
                    break;
                case DtSearchOperator.GreaterThanOrEqual:
                    @operator = s_doc.CreateElement("Geq");
                    break;
                case DtSearchOperator.LessThan:
                    @operator = s_doc.CreateElement("Lt");
                    break;
                case DtSearchOperator.LessThanOrEqual:
                    @operator = s_doc.CreateElement("Leq");
                    break;
                case DtSearchOperator.NotEquals:
                    @operator = s_doc.CreateElement("Neq");
                    break;
                case DtSearchOperator.StartWith:
                    @operator = s_doc.CreateElement("BeginsWith");
                    break;
            }
            return @operator;
        }

        /// <summary>
        /// Create node of Field.
        /// </summary>
        private static XmlElement newElementField(string name, string value)
        {
            XmlElement field = s_doc.CreateElement("Field");
            field.SetAttribute("Name", name);
            XmlNode textNode = null;
            // Only a field named exactly CWSThumbnailInfo (case-sensitive) is stored as CDATA;
            // every other value goes in an ordinary text node.
            if(String.Equals(name, "CWSThumbnailInfo", StringComparison.Ordinal))
            {
                textNode = s_doc.CreateCDataSection(value);
            }
            else
            {
                textNode = s_doc.CreateTextNode(value);
            }
            field.AppendChild(textNode);

            return field;
        }
        /// <summary>
        /// Create node of Method.
        /// </summary>
        private static XmlElement newElementMethod(string id, string cmd)
        {
            // A batch method needs an ID and a Cmd; CreateBatchUpdate uses ID "1" with Cmd
            // "Update".
            XmlElement method = s_doc.CreateElement("Method");
            method.SetAttribute("ID", id);
            method.SetAttribute("Cmd", cmd);
            return method;
        }

        /// <summary>
        /// Append node of FieldRef
        /// </summary>
        private static void appendFieldRef(XmlElement node, CDtItemProperty property)
        {
            var fieldRef = s_doc.CreateElement("FieldRef");
            fieldRef.SetAttribute("Name", property.CanonicalName);
            node.AppendChild(fieldRef);
        }
        /// <summary>
        /// Append node of PropertyRef
        /// </summary>
        private static void appendPropertyRef(XmlElement node, CDtItemProperty property)
        {
            var propertyRef = s_doc.CreateElement("PropertyRef");
            propertyRef.SetAttribute("Name", property.CanonicalName);
            node.AppendChild(propertyRef);
        }

        /// <summary>
        /// Create node of Where element.
        /// </summary>
        /// <param name="i_condition">Search condition.</param>
        /// <param name="i_converter">The object which convert DateTime between server.</param>
        /// <returns>Generated XmlNode of Where element.</returns>
        internal static XmlNode CreateWhereNode(CDtSearchCondition i_condition, CDtDateTimeConvertor i_converter)
        {
            // Where is always returned. With no conditions it holds only the optional file or
            // folder filter, or nothing at all.
            CDtSearchValueList valueList = i_condition.SearchValueList;

            XmlElement where = s_doc.CreateElement("Where");
            // The returned node is either Where itself or the And node under it, so user
            // conditions become siblings of the FSObjType test.
            XmlElement conditionParentNode = addFileFolderCondition(where, i_condition.SearchItemType);
            if ((null != valueList) && (valueList.Count > 0))
            {
                var conditionChild = CreateConditionListNode(valueList, i_converter);
                conditionParentNode.AppendChild(conditionChild);
            }
            return where;
        }

        /// <summary>
        /// Additional File/Folder search condition.
        /// </summary>
        /// <param name="i_whereNode">Where node.</param>
        /// <param name="i_searchItemType">Search item type.</param>
        /// <returns>Node to append condition, created from i_whereNode.</returns>
        private static XmlElement addFileFolderCondition(XmlElement i_whereNode, DtSearchItemTypeValue i_searchItemType)
        {
            // Only DOCUMENT ("0") and FOLDER ("1") restrict the item kind; any other search type
            // adds no filter.
            String fileFolderValue = null;
            switch (i_searchItemType)
            {
                case DtSearchItemTypeValue.DOCUMENT:
                    fileFolderValue = "0";
                    break;
                case DtSearchItemTypeValue.FOLDER:
                    fileFolderValue = "1";
                    break;
                default:
                    break;
            }

            if (null == fileFolderValue)
            {
                return i_whereNode;
            }

            // Add File/Folder condition. (append to i_whereNode)
            XmlElement andNode = s_doc.CreateElement("And");
            XmlElement eqNode = CreateSearchOperatorNode(DtSearchOperator.Equals);
            XmlElement fieldRefForItemType = s_doc.CreateElement("FieldRef");
            fieldRefForItemType.SetAttribute("Name", "FSObjType");
            XmlElement valueForItemTypeNode = s_doc.CreateElement("Value");
            valueForItemTypeNode.SetAttribute("Type", "Text");
            valueForItemTypeNode.AppendChild(s_doc.CreateTextNode(fileFolderValue));

            i_whereNode.AppendChild(andNode);
            andNode.AppendChild(eqNode);
            eqNode.AppendChild(fieldRefForItemType);
            eqNode.AppendChild(valueForItemTypeNode);
            return andNode;
        }

        /// <summary>
        /// Generate Query Node.
        /// </summary>
        internal static XmlNode CreateQueryNode()
        {
            // An empty Query element, for requests that carry no filter.
            return s_doc.CreateElement("Query");
        }

        /// <summary>
        /// Generate Query Node of CAML.
        /// </summary>
        internal static XmlNode CreateQueryNode(CDtItem i_item)
        {
            // Selects items whose FileLeafRef exactly equals the item's leaf file name, as derived
            // by CDtItemParser.GetFileLeafName.
            XmlElement queryNode = s_doc.CreateElement("Query");
            XmlElement whereNode = s_doc.CreateElement("Where");
            queryNode.AppendChild(whereNode);
            XmlElement operatorNode = s_doc.CreateElement("Eq");
            whereNode.AppendChild(operatorNode);
            XmlElement fieldRefNode = s_doc.CreateElement("FieldRef");
            fieldRefNode.SetAttribute("Name", "FileLeafRef");
            operatorNode.AppendChild(fieldRefNode);
            XmlElement node = s_doc.CreateElement("Value");
            node.SetAttribute("Type", "Text");
            node.AppendChild(s_doc.CreateTextNode(CDtItemParser.GetFileLeafName(i_item)));
            operatorNode.AppendChild(node);


            return queryNode;
        }

        /// <summary>
        /// Get ViewFields node (Node with Column information of ColCXDocLib which acquires it by GetListItems)
        /// </summary>
        internal static XmlNode CreateViewFieldsNode(IList<CDtItemProperty> i_basicItemProperties,
                                                     IList<CDtItemProperty> i_requestingProperties)
        {
            // Basic properties come first and requested ones after, in list order; a property in
            // both lists is appended twice.
            XmlElement viewFields = s_doc.CreateElement("ViewFields");

            // Always add basic MetaData. 
            if (i_basicItemProperties != null)
            {
                foreach (var value in i_basicItemProperties)
                {
                    appendProperty(viewFields, value);
                }
            }

            if (i_requestingProperties != null)
            {
                foreach (var value in i_requestingProperties)
                {
                    appendProperty(viewFields, value);
                }
            }

            return viewFields;
        }
        private static void appendProperty(XmlElement o_node, CDtItemProperty property)
        {
            // Every property must be a CDtItemPropertyNewDM, or the cast throws
            // InvalidCastException. PropertyRef-typed properties become PropertyRef elements, and
            // all others become FieldRef elements.
            DtPropertyType t = ((CDtItemPropertyNewDM)property).PropertyType;
            if (t == DtPropertyType.PropertyRef)
            {
                appendPropertyRef(o_node, property);
            }
            else
            {
                appendFieldRef(o_node, property);
            }
        }

        // Gets the query option node.
        internal static XmlNode CreateQueryOptionsNode(string i_folderPathFromLibrary)
        {
            // Without a paging key the options request the first page.
            return CreateQueryOptionsNode(i_folderPathFromLibrary, null);
        }
        /// <summary>
        /// Generates the QueryOption node.
        /// </summary>
        /// <param name="i_folderPathFromLibrary">The folder path from library.</param>
        /// <param name="i_pagingKey">The paging key.</param>
        /// <returns>Generated node.</returns>
        internal static XmlNode CreateQueryOptionsNode(string i_folderPathFromLibrary, string i_pagingKey)
        {
            XmlElement queryNode = s_doc.CreateElement("QueryOptions");

            // DateInUtc TRUE asks for dates in UTC, in step with the UTC-based DateTime handling
            // in CreateValueNode.
            XmlElement convertTimeByStandardUTC = s_doc.CreateElement("DateInUtc");
            convertTimeByStandardUTC.AppendChild(s_doc.CreateTextNode("TRUE"));
            queryNode.AppendChild(convertTimeByStandardUTC);

            XmlElement folderPathNode = s_doc.CreateElement("Folder");
            folderPathNode.AppendChild(s_doc.CreateTextNode(i_folderPathFromLibrary));
            queryNode.AppendChild(folderPathNode);

            // Add paging key when execute while loop.
            if(!string.IsNullOrEmpty(i_pagingKey))
            {
                // The paging key is a position token from an earlier response and is passed
                // through unchanged to fetch the next page.
                var pagingNode = s_doc.CreateElement("Paging");
                pagingNode.SetAttribute("ListItemCollectionPositionNext", i_pagingKey);
                queryNode.AppendChild(pagingNode);
            }
            return queryNode;
        }

        /// <summary>
        /// Generates the ViewAttributes node.
        /// </summary>
        /// <param name="i_scope">The search scope mode.</param>
        /// <returns>Generated node.</returns>
        internal static XmlNode CreateViewAttributesNode(DtListsSearchScope i_scope)
        {
            // For None or any unknown scope the element is returned with no attributes.
            XmlElement viewAttribute = s_doc.CreateElement("ViewAttributes");

            switch (i_scope)
            {
                case DtListsSearchScope.FilesOnly: //file
                    viewAttribute.SetAttribute("Scope", "FilesOnly");
                    break;
                case DtListsSearchScope.Recursive: //file, folder
                    viewAttribute.SetAttribute("Scope", "Recursive");
                    break;
                case DtListsSearchScope.RecursiveAll: //file, folder, subfolder
                    viewAttribute.SetAttribute("Scope", "RecursiveAll");
                    break;
                case DtListsSearchScope.None:
                default:
                    break;
            }
            return viewAttribute;
        }

        /// <summary>
        /// Shared by every builder method. Returned elements belong to this document, so a caller
        /// inserting them into another document has to import them first.
        /// </summary>
        static XmlDocument s_doc = new XmlDocument();
        internal static XmlElement CreateBatchUpdate(string i_location, string i_id, IList<CDtItemProperty> i_properties, DateStringInfoItem i_serverDateInfo)
        {
            // The converter formats dates using the server's date information passed in by the
            // caller.
            CDtItemPropertyValueConvertor convertor = new CDtItemPropertyValueConvertor(i_serverDateInfo);

            XmlElement batch = s_doc.CreateElement("Batch");
            XmlElement method = newElementMethod("1", "Update");
            // ID and FileRef come before the changed fields, so they identify which item the
            // Update applies to.
            method.AppendChild(newElementField("ID", i_id));
            method.AppendChild(newElementField("FileRef", i_location));

            foreach (var p in i_properties)
            {
                try
                {
                    // A property whose value cannot be formatted by the converter raises
                    // NotImplementedException, which is rethrown with the property's description
                    // and keeps the original as its inner exception.
                    method.AppendChild(newElementField(p.CanonicalName, convertor.GetPropertyValueString(p)));
                }
                catch (System.NotImplementedException ex)
                {
                    throw CDtDMSNotImplementedException.NewInstance("Mismatch ItemProperty.Format to Value. ItemProperty is " + p.ToString(), ex);
                }
            }
            batch.AppendChild(method);

            return batch;
        }
        /// <summary>
        /// A new NumberFormatInfo with default settings: "." decimal separator and no
        /// culture-specific symbols.
        /// </summary>
        private static NumberFormatInfo s_numFormat = new NumberFormatInfo();
    }
}
