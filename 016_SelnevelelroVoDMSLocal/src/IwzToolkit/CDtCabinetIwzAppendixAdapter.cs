/*
 * Builds the item property definition for an appendix cabinet document from its XML and from a
 * template file in the common app data plugin folder. GetPropertyDescriptions takes the base
 * definition and folds in each further property-descriptions node through
 * MergeNewVersionDefinition. For documents at version 1.1 or lower, or with no version, it
 * rebuilds the definition from the template's ItemProperty elements instead. Both paths build new
 * basic and extension lists: properties named in the XML come first, copied from a matching
 * existing property and overlaid with the XML attributes, and the remaining existing properties
 * follow. UpdateXmlDoc separately appends the template Iwzc sections whose Version the document
 * lacks. The shared field m_propertyDescriptionNode is moved by the merge and then read by
 * needAdjustDescription, so that order of calls matters.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    /// <summary>
    /// CDtCabinetIzwAdapter class provides specific methods for CDtAbstractIwz class to operate iwz document file.
    /// </summary>
    internal class CDtCabinetIwzAppendixAdapter : CDtPropertyDefinableCabinetIwz
    {
        /// <summary>
        /// Folder under the common app data path, resolved with a neutral locale, that holds
        /// TEMPLATE_FILE; getIwuTemplate and loadAdjustItemPropertyTemplate both build the same
        /// path from these two constants.
        /// </summary>
        private const string PLUGIN_FOLDER = @"Plugin\Local";

        private const string TEMPLATE_FILE = "dt.iwu.template";

        /// <summary>
        /// CDtCabinetIwz standard constructor.
        /// </summary>
        /// <param name="i_defFilePath">Descriptions.</param>
        public CDtCabinetIwzAppendixAdapter(string i_defFilePath)
            : base(i_defFilePath)
        {
        }

        /// <summary>
        /// Get cabinet item property definition.
        /// </summary>
        /// <returns>If cabinet item propert node is null,then return null;else return item property definition object.</returns>
        public override CDtCabinetItemPropertyDefinition GetPropertyDescriptions()
        {
            // The base definition is kept as the fallback, returned when neither step below yields
            // a definition.
            CDtCabinetItemPropertyDefinition definition = base.GetPropertyDescriptions();
            CDtCabinetItemPropertyDefinition newDefinition = null;

            // Merging must run before needAdjustDescription, because it leaves
            // m_propertyDescriptionNode on the last descriptions node it visited, and that node's
            // parent Version decides whether to adjust.
            newDefinition = MergeNewVersionDefinition(definition);

            if (needAdjustDescription())
            {
                XmlNodeList templateNodes = loadAdjustItemPropertyTemplate();
                // The template is applied to the base definition, not to the merged one, so when
                // adjustment applies the merged result is replaced.
                newDefinition = adjustItemPropertiesAttributes(definition, templateNodes);
            }

            if (null != newDefinition)
            {
                return newDefinition;
            }

            return definition;
        }

        /// <summary>
        /// Appends to the document's Root each template Iwzc section whose Version matches none in
        /// the document, comparing case-insensitively. Returns false and leaves XmlDoc untouched
        /// when nothing is new, and true after appending; only the in-memory XmlDoc is changed
        /// here.
        /// </summary>
        internal bool UpdateXmlDoc()
        {
            XmlNodeList currentIwzcNodes = XmlDoc.SelectNodes("Root/Iwzc");
            XmlDocument template = getIwuTemplate();
            XmlNodeList templateIwzcNodes = template.SelectNodes("Root/Iwzc");

            IList<XmlNode> newIwzcNodes = new List<XmlNode>();
            foreach (XmlNode item in templateIwzcNodes)
            {
                bool isequal = false;
                // Example: template versions "1.0" and "1.2" checked against a document holding
                // only "1.0" put just the "1.2" section into newIwzcNodes.
                string templateVersion = getIwzcVersionString(item);
                foreach (XmlNode node in currentIwzcNodes)
                {
                    if (getIwzcVersionString(node).Equals(templateVersion, StringComparison.OrdinalIgnoreCase))
                    {
                        isequal = true;
                        break;
                    }
                }

                // To add new version iwzc_node.
                if (!isequal)
                {
                    newIwzcNodes.Add(item);
                }
            }

            if (0 == newIwzcNodes.Count)
            {
                return false;
            }

            foreach (XmlNode iwzcNode in newIwzcNodes)
            {
                // The text-to-DisplayName rewrite is done on the template node before ImportNode,
                // because the import makes a deep copy of the node as it is at that moment.
                alterTemplateXml(template, iwzcNode);
                XmlNode newNode = XmlDoc.ImportNode(iwzcNode, true);
                XmlDoc.SelectSingleNode("Root").AppendChild(newNode);
            }

            return true;
        }

        /// <summary>
        /// Loads the whole template document. The path is joined with '/', and a missing file
        /// raises CDtDMSException before Load is tried.
        /// </summary>
        private static XmlDocument getIwuTemplate()
        {
            string pluginFolderPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Neutral);
            string iwuTemplatePath = pluginFolderPath + Path.AltDirectorySeparatorChar + TEMPLATE_FILE;
            if (!File.Exists(iwuTemplatePath))
            {
                throw CDtDMSException.NewInstance("dt.iwu.template is not found.");
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(iwuTemplatePath);
            return doc;
        }

        /// <summary>
        /// Returns the Version attribute's value, or an empty string when the attribute is absent,
        /// so sections without a version all compare equal to each other.
        /// </summary>
        private static string getIwzcVersionString(XmlNode i_iwzcNode)
        {
            string version_string = string.Empty;
            XmlAttribute iwzcVersion = i_iwzcNode.Attributes["Version"];
            if (null != iwzcVersion && null != iwzcVersion.Value)
            {
                version_string = iwzcVersion.Value;
            }

            return version_string;
        }

        /// <summary>
        /// For each child element of the Iwzc node's first child, moves its leading text node into
        /// a DisplayName attribute. Example: an ItemProperty element with ItemName "A" and text
        /// "Title" ends up with DisplayName "Title" and no text. The attribute is created from the
        /// template document because the nodes still belong to it.
        /// </summary>
        private static void alterTemplateXml(XmlDocument io_templateXmlDoc, XmlNode io_templateIwzcNode)
        {
            // add DisplayName to node.
            foreach (XmlNode node in io_templateIwzcNode.FirstChild.ChildNodes)
            {
                XmlAttribute displayNameAttribute = io_templateXmlDoc.CreateAttribute(AttributeNameDisplayName);

                // Remove Text element, and add the text to Attribute node.
                XmlNode childNode = node.FirstChild;
                // Children whose first child is missing, or has no value (as with a nested
                // element), are left unchanged.
                if (null == childNode || string.IsNullOrEmpty(childNode.Value))
                {
                    continue;
                }

                displayNameAttribute.Value = childNode.Value;
                node.Attributes.Append(displayNameAttribute);
                node.RemoveChild(childNode);
            }
        }

        /// <summary>
        /// Walks every property-descriptions node after the first: the rest of the
        /// XMLNODE_PROPERTY_DESCRIPTIONS list, then the whole XMLNODE_NEWPROPERTY_DESCRIPTIONS
        /// list. It rebuilds the definition once per node, so later nodes override earlier ones.
        /// Example: oldCount 1 and newCount 2 give totalCount 3; i=1 uses new node 0 and i=2 uses
        /// new node 1. Fewer than two nodes in total return the definition as passed in.
        /// </summary>
        private CDtCabinetItemPropertyDefinition MergeNewVersionDefinition(CDtCabinetItemPropertyDefinition old)
        {
            CDtCabinetItemPropertyDefinition definition = old;

            XmlNodeList oldItemPropertyDescriptions = XmlDoc.GetElementsByTagName(XMLNODE_PROPERTY_DESCRIPTIONS);
            int oldCount = oldItemPropertyDescriptions.Count;
            XmlNodeList itemPropertyDescriptions = XmlDoc.GetElementsByTagName(XMLNODE_NEWPROPERTY_DESCRIPTIONS);
            int newCount = itemPropertyDescriptions.Count;

            int totalCount = oldCount + newCount;
            if (totalCount < 2)
            {
                return definition;
            }

            for (int i = 1; i < totalCount; i++)
            {
                // 1. 处理 NEW Version
                if (i < oldCount)
                {
                    m_propertyDescriptionNode = oldItemPropertyDescriptions[i];
                }
                else
                {
                    int index = i - oldCount;
                    m_propertyDescriptionNode = itemPropertyDescriptions[index];
                }

                // A null node ends the merge at once, returning what was built so far and skipping
                // the log below.
                if (null == m_propertyDescriptionNode)
                {
                    return definition;
                }

                // Snapshot of the definition from the previous pass, basic properties before
                // extension ones. The name lookup and the carry-over loop below read this
                // snapshot, not the lists being filled.
                IEnumerable<CDtItemProperty> oldP = null == definition ? null : new List<CDtItemProperty>(definition.BasicProperties).Concat(new List<CDtItemProperty>(definition.ExtensionProperties));
                List<CDtItemProperty> deletedBProps = new List<CDtItemProperty>();
                List<CDtItemProperty> deletedEProps = new List<CDtItemProperty>();
                // deletedItem collects names from DeleteProperty elements. deletedBProps and
                // deletedEProps collect the basic and extension properties of the definition this
                // pass builds.
                List<string> deletedItem = new List<string>();

                string propName = string.Empty;
                CDtItemProperty newP = null;
                foreach (XmlNode node in m_propertyDescriptionNode)
                {
                    newP = new CDtItemProperty();
                    propName = node.Attributes[AttributeNameItemName].Value;
                    // A DeleteProperty element only records its name; existing properties with
                    // that name are then left out of the carry-over below.
                    if ("DeleteProperty".Equals(node.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        deletedItem.Add(propName);
                        continue;
                    }

                    // Match by name, ignoring case. A matched property keeps its settings without
                    // its value and takes every attribute of the element, DisplayName included; an
                    // unmatched element is converted whole.
                    var currentOldP = oldP.FirstOrDefault(x => propName.Equals(x.Item, StringComparison.OrdinalIgnoreCase));
                    if (null != currentOldP)
                    {
                        currentOldP.CloneToExceptValue(newP);
                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            setPropertyAttributes(attr, newP, true);
                        }
                    }
                    else
                    {
                        CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue(node).CloneToExceptValue(newP);
                    }

                    // String properties get MaxLength 0 and a text type from the name. For
                    // example, "Selnevel.elroVo.Annotation12" gives Annotation and
                    // "Selnevel.elroVo.Memo" gives Memo.
                    if ("System.String".Equals(newP.Format.FullName))
                    {
                        newP.MaxLength = 0;
                        newP.TextType = getTextType(newP.Item);
                    }

                    // Every type other than basic goes to the extension list.
                    if (newP.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                    {
                        deletedBProps.Add(newP);
                    }
                    else
                    {
                        deletedEProps.Add(newP);
                    }
                }

                string item = string.Empty;
                // Existing properties that this pass neither deleted nor redefined are carried
                // over after the ones from the XML; one that is neither basic nor extension is
                // dropped. Example: old A, B and C of one type, with the node deleting B and
                // redefining C, yield C and then A.
                foreach (CDtItemProperty k in oldP)
                {
                    item = k.Item;
                    if (deletedItem.Where(x => x.Equals(item, StringComparison.OrdinalIgnoreCase)).Count() > 0
                        || containsSamePropertyItem(deletedBProps, item)
                        || containsSamePropertyItem(deletedEProps, item))
                    {
                        continue;
                    }

                    if (k.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                    {
                        deletedBProps.Add(k);
                    }

                    if (k.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        deletedEProps.Add(k);
                    }
                }

                definition = new CDtCabinetItemPropertyDefinition(deletedBProps, deletedEProps);
            }

            if (null == m_propertyDescriptionNode)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Method=[{0}], m_propertyDescriptionNode is null.", System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            else
            {
                // Logs the inner XML of the last node merged.
                s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Method=[{0}], m_propertyDescriptionNode=[{1}]", System.Reflection.MethodInfo.GetCurrentMethod().Name, m_propertyDescriptionNode.InnerXml);
            }

            return definition;
        }

        /// <summary>
        /// True when any property in props has the given name, ignoring case; a null or empty name
        /// never matches.
        /// </summary>
        private static bool containsSamePropertyItem(IList<CDtItemProperty> props, string item)
        {
            if (string.IsNullOrEmpty(item))
            {
                return false;
            }

            return props.Count(x => item.Equals(x.Item, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        /// <summary>
        /// Picks the text type of a string property. Names starting with
        /// "Selnevel.elroVo.Annotation" give Annotation, exactly "Selnevel.elroVo.Memo" gives Note,
        /// and all other names give Text; matching ignores case.
        /// </summary>
        private static DtTextType getTextType(string item)
        {
            if (item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
            {
                return DtTextType.Annotation;
            }
            else if (item.Equals("Selnevel.elroVo.Memo", StringComparison.OrdinalIgnoreCase))
            {
                return DtTextType.Note;
            }

            return DtTextType.Text;
        }

        /// <summary>
        /// need adjust for old version items(included CollectItemType element error).
        /// </summary>
        /// <returns>bool value.</returns>
        private bool needAdjustDescription()
        {
            // Reads Version from the parent of whichever descriptions node
            // m_propertyDescriptionNode holds at this point; a missing Version counts as old.
            XmlAttribute versionAttribute = m_propertyDescriptionNode.ParentNode.Attributes["Version"];
            if (null == versionAttribute || null == versionAttribute.Value)
            {
                return true;
            }

            // Examples: "1.1.5" reads as 1.1 and needs adjusting, "1.2" does not, and an
            // unparsable version reads as 0 and does.
            return getVersionNumber(versionAttribute.Value) <= 1.1;
        }

        /// <summary>
        /// Version Number.
        /// </summary>
        /// <param name="version">version</param>
        /// <returns>version number.</returns>
        private static double getVersionNumber(string version)
        {
            // Keeps only the first two dot-separated parts, so "1.1.5" becomes "1.1" and "2" stays
            // "2". Parsing is culture-invariant, and any failure gives 0.
            string[] strs = version.Split(NumberFormatInfo.InvariantInfo.NumberDecimalSeparator.ToCharArray());
            string versionNumber;
            if (2 <= strs.Length)
            {
                versionNumber = strs[0] + NumberFormatInfo.InvariantInfo.NumberDecimalSeparator + strs[1];
            }
            else
            {
                versionNumber = strs[0];
            }

            double versionNum = 0;
            if (double.TryParse(versionNumber, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out versionNum))
            {
                return versionNum;
            }

            return 0;
        }

        /// <summary>
        /// Load Adjust ItemProperty Template
        /// </summary>
        /// <returns>XmlNodeList</returns>
        protected virtual XmlNodeList loadAdjustItemPropertyTemplate()
        {
            // Same path and missing-file rule as getIwuTemplate. Virtual, so a subclass can supply
            // a different node list.
            string pluginFolderPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Neutral);
            string iwuTemplatePath = pluginFolderPath + Path.AltDirectorySeparatorChar + TEMPLATE_FILE;
            if (!File.Exists(iwuTemplatePath))
            {
                throw CDtDMSException.NewInstance("dt.iwu.template is not found.");
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(iwuTemplatePath);
            // The query runs on a parentless clone of the root and returns the ItemProperty
            // elements of every Iwzc section's PropertyDescriptions, in document order.
            XmlNode clonedDoc = doc.DocumentElement.Clone();
            return clonedDoc.SelectNodes("Iwzc/PropertyDescriptions/ItemProperty");
        }

        /// <param name="targetDefinition">targetDefinition</param>
        /// <param name="template">template</param>
        /// <returns>CDtCabinetItemPropertyDefinition.</returns>
        private static CDtCabinetItemPropertyDefinition adjustItemPropertiesAttributes(CDtCabinetItemPropertyDefinition targetDefinition, XmlNodeList template)
        {
            // Rebuilds the definition from the template. Each template ItemProperty becomes a
            // property, in template order, and the existing properties not named there follow. A
            // null template returns targetDefinition unchanged.
            if (null == template)
            {
                return targetDefinition;
            }

            IEnumerable<CDtItemProperty> oldP = null == targetDefinition ? null : new List<CDtItemProperty>(targetDefinition.BasicProperties).Concat(new List<CDtItemProperty>(targetDefinition.ExtensionProperties));
            List<CDtItemProperty> newBProps = new List<CDtItemProperty>();
            List<CDtItemProperty> newEProps = new List<CDtItemProperty>();

            foreach (XmlNode node in template)
            {
                CDtItemProperty newP = new CDtItemProperty();
                string propName = node.Attributes[AttributeNameItemName].Value;
                // An existing property with the same name, ignoring case, keeps its settings
                // without its value and takes the template's attributes except DisplayName. An
                // unmatched element is converted whole; DisplayName is set from the glossary
                // afterwards in both cases.
                var currentOldP = oldP.FirstOrDefault(x => propName.Equals(x.Item, StringComparison.OrdinalIgnoreCase));
                if (null != currentOldP)
                {
                    currentOldP.CloneToExceptValue(newP);
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        setPropertyAttributes(attr, newP);
                    }
                }
                else
                {
                    CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue(node).CloneToExceptValue(newP);
                }

                // Same text-type rules as getTextType.
                if ("System.String".Equals(newP.Format.FullName))
                {
                    newP.MaxLength = 0;
                    if (newP.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                    {
                        newP.TextType = DtTextType.Annotation;
                    }
                    else if (newP.Item.Equals("Selnevel.elroVo.Memo", StringComparison.OrdinalIgnoreCase))
                    {
                        newP.TextType = DtTextType.Note;
                    }
                    else
                    {
                        newP.TextType = DtTextType.Text;
                    }
                }

                // 把多语言---字符串翻译为语言字符串
                newP.DisplayName = CDtCabinetEnvironment.GetGlossaryDicValue(node.FirstChild.Value);

                // Properties that are not basic go to the extension list.
                if (newP.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    newBProps.Add(newP);
                }
                else
                {
                    newEProps.Add(newP);
                }
            }

            // Carries over the existing properties whose name, ignoring case, is not in the
            // template. They keep their original objects, value included, and any that are neither
            // basic nor extension are dropped.
            foreach (CDtItemProperty prop in oldP)
            {
                if (newBProps.Where(x => x.Item.Equals(prop.Item, StringComparison.OrdinalIgnoreCase)).Count() > 0
                    || newEProps.Where(x => x.Item.Equals(prop.Item, StringComparison.OrdinalIgnoreCase)).Count() > 0)
                {
                    continue;
                }

                if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    newBProps.Add(prop);
                }

                if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                {
                    newEProps.Add(prop);
                }
            }

            return new CDtCabinetItemPropertyDefinition(newBProps, newEProps);
        }

        /// <summary>
        /// Overload used by adjustItemPropertiesAttributes; it leaves DisplayName alone.
        /// </summary>
        private static void setPropertyAttributes(XmlAttribute attr, CDtItemProperty newP)
        {
            setPropertyAttributes(attr, newP, false);
        }

        /// <summary>
        /// Copies one XML attribute onto newP, chosen by attribute name; attributes with unknown
        /// names are ignored.
        /// </summary>
        private static void setPropertyAttributes(XmlAttribute attr, CDtItemProperty newP, bool withDisplayName)
        {
            string attrName = attr.Name;
            switch (attrName)
            {
                case AttributeNameTypeName:
                    newP.Format = CDtDMSCommonMethod.GetTypeFromTypeName(attr.Value);
                    break;
                case AttributeNameCanonicalName:
                    newP.CanonicalName = attr.Value;
                    break;
                case AttributeNameDisplayName:
                    if (withDisplayName)
                    {
                        newP.DisplayName = CDtCabinetEnvironment.GetGlossaryDicValue(attr.Value);
                    }

                    break;
                case AttributeNameElrovoImplType:
                    // "Basic", ignoring case, gives a basic property; every other value gives an
                    // extension property.
                    if ("Basic".Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        newP.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                    }
                    else
                    {
                        newP.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
                    }

                    break;
                case AttributeNameIsRequired:
                    // Flag attributes are true only when the value equals TRUE, ignoring case; any
                    // other value sets false.
                    newP.IsRequired = TRUE.Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
                    break;
                case AttributeNameIsVisible:
                    newP.IsVisible = TRUE.Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
                    break;
                case AttributeNameSearchable:
                    newP.IsSearchable = TRUE.Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
                    break;
                case AttributeNameSystemEditable:
                    newP.IsSystemEditable = TRUE.Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
                    break;
                case AttributeNameUserEditable:
                    newP.IsUserEditable = TRUE.Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
                    break;
                case AttributeNameDateOnly:
                    newP.DateOnly = TRUE.Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
                    break;
                case AttributeNameOwner:
                    int owner = 0;
                    // Any integer is cast directly to DtPropertyOwner, so "7" gives
                    // (DtPropertyOwner)7; a non-numeric value gives FILE.
                    if (int.TryParse(attr.Value, out owner))
                    {
                        newP.Owner = (DtPropertyOwner)owner;
                    }
                    else
                    {
                        newP.Owner = DtPropertyOwner.FILE;
                    }

                    break;
                default:
                    break;
            }
        }
    }
}
