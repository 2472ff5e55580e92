/*
 * Upgrades the XML of a saved favorite annotation to the 3.1 and 4.1 layouts. It works on a copy
 * loaded from the given node and returns that copy, or null when no step applied.
 * MakeComplementFavoriteAnnotationXmlDocument picks the steps from the stored major and minor
 * version and runs them in order, so a 3.0 document goes through the 3.1 step and then the 4.1
 * step. The 4.1 text-stamp branch depends on the "TextStampV310" type name that the 3.1 step
 * writes. Each step finds direct children of the root element by local name in the XAML namespace,
 * builds new elements such as paragraph lists or block lists, appends them to the root and removes
 * the children they replace. The entry method sets the namespace manager that every lookup uses,
 * so the helpers work only after that method has started.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    internal class CDtComplementFavoriteAnnotation
    {
        /// <summary>
        /// Local element names that are looked up under the x prefix or created in the XAML
        /// namespace. The DatePattern* names are the date fields that the 3.1 step moves under
        /// DateSettingsData with new names.
        /// </summary>
        private const string FAVORITEANNOTATION_ANNOTATIONTYPE_TAG = "AnnotationType";
        private const string FAVORITEANNOTATION_DATESETTINGSDATA_TAG = "DateSettingsData";
        private const string FAVORITEANNOTATION_AMDESIGNATOR_TAG = "AMDesignator";
        private const string FAVORITEANNOTATION_PMDESIGNATOR_TAG = "PMDesignator";
        private const string FAVORITEANNOTATION_TEXT_TAG = "Text";
        private const string FAVORITEANNOTATION_CULTURE_TAG = "Culture";
        private const string FAVORITEANNOTATION_CALENDARNAME_TAG = "CalendarName";
        private const string FAVORITEANNOTATION_CALENDARTYPE_TAG = "CalendarType";
        private const string FAVORITEANNOTATION_DATAFORMAT_TAG = "DateFormat";
        private const string FAVORITEANNOTATION_TEXTPROPERTY_TAG = "TextProperty";
        private const string FAVORITEANNOTATION_PARAGRAPHLIST_TAG = "ParagraphList";
        private const string FAVORITEANNOTATION_PARAGRAPH_TAG = "Paragraph";
        private const string FAVORITEANNOTATION_TEXTALIGNMENT_TAG = "TextAlignment";
        private const string FAVORITEANNOTATION_LINEHEIGHT_TAG = "LineHeight";
        private const string FAVORITEANNOTATION_RUNLIST_TAG = "RunList";
        private const string FAVORITEANNOTATION_RUN_TAG = "Run";
        private const string FAVORITEANNOTATION_FONTCOLOR_TAG = "FontColor";
        private const string FAVORITEANNOTATION_FONTNAME_TAG = "FontName";
        private const string FAVORITEANNOTATION_FONTSIZE_TAG = "FontSize";
        private const string FAVORITEANNOTATION_ISBOLD_TAG = "IsBold";
        private const string FAVORITEANNOTATION_ISITALIC_TAG = "IsItalic";
        private const string FAVORITEANNOTATION_ISSTRIKETHROUGH_TAG = "IsStrikethrough";
        private const string FAVORITEANNOTATION_ISUNDERLINE_TAG = "IsUnderline";
        private const string FAVORITEANNOTATION_TEXTPARAGRAPH_TAG = "TextParagraph";
        private const string FAVORITEANNOTATION_POPUPTEXTPARAGRAPH_TAG = "PopupTextParagraph";
        private const string FAVORITEANNOTATION_POPUPTEXT_TAG = "PopupText";
        private const string FAVORITEANNOTATION_POPUPTEXTPROPERTY_TAG = "PopupTextProperty";
        private const string FAVORITEANNOTATION_BASECOLOR_TAG = "BaseColor";
        private const string FAVORITEANNOTATION_TEXTSTAMP_ALIGNMENT_TAG = "TextStampAlignment";
        private const string FAVORITEANNOTATION_STAMPTYPE_TAG = "StampType";
        private const string FAVORITEANNOTATION_BLOCKDATALIST_TAG = "BlockDataList";
        private const string FAVORITEANNOTATION_BLOCKDATA_TAG = "BlockData";
        private const string FAVORITEANNOTATION_BLOCKTYPE_TAG = "BlockType";
        private const string FAVORITEANNOTATION_FONTFAMILY_TAG = "FontFamily";
        private const string FAVORITEANNOTATION_WIN32FONTFAMILY_TAG = "Win32FontFamily";
        private const string FAVORITEANNOTATION_FONTSTRETCH_TAG = "FontStretch";
        private const string FAVORITEANNOTATION_FOREGROUND_TAG = "Foreground";
        private const string FAVORITEANNOTATION_FONTSTYLE_TAG = "FontStyle";
        private const string FAVORITEANNOTATION_TEXTDECORATION_TAG = "TextDecoration";
        private const string FAVORITEANNOTATION_FONTWEIGHT_TAG = "FontWeight";
        private const string FAVORITEANNOTATION_STYLEITALIC_TAG = "StyleItalic";
        private const string FAVORITEANNOTATION_STYLENORMAL_TAG = "StyleNormal";
        private const string FAVORITEANNOTATION_WEIGHTBOLD_TAG = "WeightBold";
        private const string FAVORITEANNOTATION_WEIGHTNORMAL_TAG = "WeightNormal";
        private const string FAVORITEANNOTATION_DATEPATTERNCULTURE_TAG = "DatePatternCulture";
        private const string FAVORITEANNOTATION_DATEPATTERNCALENDARINFO_TAG = "DatePatternCalendarInfo";
        private const string FAVORITEANNOTATION_DATEPATTERNCALENDARTYPE_TAG = "DatePatternCalendarType";
        private const string FAVORITEANNOTATION_DATEPATTERNFORMAT_TAG = "DatePatternFormat";

        /// <summary>
        /// Maps each old date-pattern tag to the tag it gets inside DateSettingsData. It is filled
        /// on the first date-stamp upgrade and reused by all instances afterwards.
        /// </summary>
        private static Dictionary<string, string> s_dateSettingsDataTagStringTable;
        /// <summary>
        /// Set again on every call to the entry method and bound to that call's document name
        /// table. Every XPath lookup in this class resolves the x prefix through it.
        /// </summary>
        private XmlNamespaceManager m_namespaceManager;

        internal CDtComplementFavoriteAnnotation() 
        {
        }

        /// <summary>
        /// Returns the upgraded copy, or null when neither version step reported a change, so a
        /// null result means the caller should keep the original. Version gates: 3.0 runs the 3.1
        /// step and then the 4.1 step, 3.5 and 4.0 run only the 4.1 step, and 4.1 or later runs
        /// nothing and returns null.
        /// </summary>
        internal XmlDocument MakeComplementFavoriteAnnotationXmlDocument(XmlNode i_targetNode, int i_major, int i_minor)
        {
            XmlDocument changeDocument = null;
            bool isComplemented = false;
            XmlDocument targetDocument = new XmlDocument();
            // The node is reparsed from its outer XML into a new document, so the caller's node is
            // not changed by the edits below. When the node is an element, it becomes the document
            // element.
            targetDocument.LoadXml(i_targetNode.OuterXml);

            // The manager has to use the new document's name table, and it has to be set before
            // any helper below runs XPath with the x prefix.
            m_namespaceManager = new XmlNamespaceManager(targetDocument.NameTable);
            m_namespaceManager.AddNamespace("x",
                                            "http://schemas.microsoft.com/winfx/2006/xaml");

            // Only minor versions below 1 of major 3 need the 3.1 step. This step renames a text
            // stamp to "TextStampV310", which the 4.1 step then matches.
            if ((i_major == 3) && (i_minor < 1))
            {
                isComplemented = complementFavoriteAnnotationChildDataV310(targetDocument);
            }

            // Any version below 4.1 reaches here, including 3.0 documents that already went
            // through the 3.1 step. The assignment replaces the earlier flag with the 4.1 result.
            if ((i_major < 4) || 
                ((i_major == 4) && (i_minor < 1)))
            {
                isComplemented = complementFavoriteAnnotationChildDataV410(targetDocument);
            }

            if (isComplemented == true)
            {
                changeDocument = targetDocument;
            }

            return changeDocument;
        }

        /// <summary>
        /// Builds the relative path "x:Tag", so only direct children are matched, not deeper
        /// descendants. For a document node it tries each top-level child in turn and stops at the
        /// first one that has a matching child, which in practice finds children of the root
        /// element. For an element it searches that element's own children. Any other node type, or
        /// no match, gives null.
        /// </summary>
        private XmlNode getFavoriteAnnotationNode(XmlNode i_targetNode, string i_tagName)
        {
            XmlNode annotationNode = null;
            string searchFavoriteNodeName = string.Format(CultureInfo.InvariantCulture,
                                                               "{0}:{1}",
                                                               "x",
                                                                i_tagName);

            if (i_targetNode.NodeType == XmlNodeType.Document)
            {
                foreach (XmlNode childNode in i_targetNode.ChildNodes)
                {
                    annotationNode = childNode.SelectSingleNode(searchFavoriteNodeName, this.m_namespaceManager);
                    if (annotationNode != null)
                    {
                        break;
                    }
                }
            }
            else if (i_targetNode.NodeType == XmlNodeType.Element)
            {
                annotationNode = i_targetNode.SelectSingleNode(searchFavoriteNodeName, this.m_namespaceManager);
            }

            return annotationNode;
        }

        /// <summary>
        /// Returns true only when a matching direct child was found and removed, and false when the
        /// tag is absent.
        /// </summary>
        private bool removeFavoriteAnnotationNode(XmlNode i_targetNode, string i_tagName)
        {
            return removeFavoriteAnnotationNode(this.getFavoriteAnnotationNode(i_targetNode, i_tagName));
        }

        /// <summary>
        /// Detaches the node from whatever parent holds it. A null argument is allowed and simply
        /// returns false, which lets callers pass lookup results without checking them.
        /// </summary>
        private static bool removeFavoriteAnnotationNode(XmlNode i_removeNode)
        {
            bool exist = false;

            if (i_removeNode != null)
            {
                i_removeNode.ParentNode.RemoveChild(i_removeNode);

                exist = true;
            }

            return exist;
        }

        /// <summary>
        /// Creates an element with the given local name in the XAML namespace. The value is
        /// assigned as InnerXml, so it is parsed as markup: a CDATA section passed in stays a CDATA
        /// section. A null or empty value leaves the element empty.
        /// </summary>
        private static XmlNode createFavoriteAnnotationNode(XmlDocument i_document, string i_tagName, string i_value = null)
        {
            XmlNode node = i_document.CreateNode(XmlNodeType.Element, i_tagName, "http://schemas.microsoft.com/winfx/2006/xaml");

            if (string.IsNullOrEmpty(i_value) == false)
            {
                node.InnerXml = i_value;
            }

            return node;
        }

        /// <summary>
        /// Handles only the "TextStamp" and "DateStamp" types. A missing AnnotationType becomes an
        /// empty string and, like any other type, returns false without touching the document.
        /// </summary>
        private bool complementFavoriteAnnotationChildDataV310(XmlDocument io_targetDocument)
        {
            bool operationOK = false;

            XmlNode annotationTypeNode = this.getFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_ANNOTATIONTYPE_TAG);
            string annotationType = (annotationTypeNode != null) ? annotationTypeNode.InnerText : string.Empty;

            if (annotationType.Equals("TextStamp"))
            {                
                complementFavoriteTextStampAnnotationV310(io_targetDocument);
                operationOK = true;
            }
            else if (annotationType.Equals("DateStamp"))
            {                
                complementFavoriteDateStampAnnotationV310(io_targetDocument);
                operationOK = true;
            }

            return operationOK;
        }

        /// <summary>
        /// Renames the type to "TextStampV310" and moves the content of Text into a new UpperText
        /// element at the end of the root. Example: Text holding the CDATA "Hello" becomes
        /// UpperText holding the CDATA "Hello". Text must be a direct child of the root and must
        /// have a first child.
        /// </summary>
        private void complementFavoriteTextStampAnnotationV310(XmlDocument io_targetDocument)
        {
            io_targetDocument.SelectSingleNode("//x:" + FAVORITEANNOTATION_ANNOTATIONTYPE_TAG,
                this.m_namespaceManager).InnerText = "TextStampV310";

            XmlNode sourceCDataSectionNode = io_targetDocument.SelectSingleNode("//x:" + FAVORITEANNOTATION_TEXT_TAG, this.m_namespaceManager);
            string sourceText = sourceCDataSectionNode.FirstChild.Value;
            // Records whether the content was CDATA or plain text, so the moved content keeps the
            // same node kind.
            XmlNodeType sourceCDataSectionNodeType = sourceCDataSectionNode.FirstChild.NodeType;

            io_targetDocument.DocumentElement.RemoveChild(sourceCDataSectionNode);

            XmlNode upperCDataSectionNode = io_targetDocument.CreateNode(XmlNodeType.Element,
                                                                            "UpperText",
                                                                            "http://schemas.microsoft.com/winfx/2006/xaml");

            // Uses the source node type with empty names: a CDATA source yields a CDATA section
            // and a text source yields a text node, and the text is then set through InnerText.
            XmlNode upperCDataSectionTextNode = io_targetDocument.CreateNode(sourceCDataSectionNodeType, string.Empty, string.Empty);
            upperCDataSectionTextNode.InnerText = sourceText;
            upperCDataSectionNode.AppendChild(upperCDataSectionTextNode);

            io_targetDocument.DocumentElement.AppendChild(upperCDataSectionNode);
        }

        /// <summary>
        /// Groups the four date-pattern children under one DateSettingsData element with their new
        /// names, then adds AM and PM designators, and appends the group at the end of the root.
        /// Each of the four old tags must be a direct child of the root and must have a child node,
        /// or the lookups below fail.
        /// </summary>
        private void complementFavoriteDateStampAnnotationV310(XmlDocument io_targetDocument)
        {
            XmlNode dateSettingsNode = io_targetDocument.CreateNode(XmlNodeType.Element,
                                                                       FAVORITEANNOTATION_DATESETTINGSDATA_TAG,
                                                                       "http://schemas.microsoft.com/winfx/2006/xaml");

            // The table is built once and then kept in the static field. Later calls reuse it
            // unchanged.
            if (s_dateSettingsDataTagStringTable == null)
            {
                s_dateSettingsDataTagStringTable = new Dictionary<string, string>();
                s_dateSettingsDataTagStringTable.Add(FAVORITEANNOTATION_DATEPATTERNCULTURE_TAG, FAVORITEANNOTATION_CULTURE_TAG);
                s_dateSettingsDataTagStringTable.Add(FAVORITEANNOTATION_DATEPATTERNCALENDARINFO_TAG, FAVORITEANNOTATION_CALENDARNAME_TAG);
                s_dateSettingsDataTagStringTable.Add(FAVORITEANNOTATION_DATEPATTERNCALENDARTYPE_TAG, FAVORITEANNOTATION_CALENDARTYPE_TAG);
                s_dateSettingsDataTagStringTable.Add(FAVORITEANNOTATION_DATEPATTERNFORMAT_TAG, FAVORITEANNOTATION_DATAFORMAT_TAG);
            }

            // Each old element is removed from the root and rebuilt under its new name inside
            // DateSettingsData. For example, DatePatternCulture becomes Culture and
            // DatePatternFormat becomes DateFormat, in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> tagitem in s_dateSettingsDataTagStringTable)
            {
                XmlNode sourceNode = io_targetDocument.SelectSingleNode("//x:" + tagitem.Key, this.m_namespaceManager);
                string sourceText = sourceNode.InnerText;
                // InnerText flattens the content to a string, while the first child's type decides
                // whether the rebuilt child is CDATA or text.
                XmlNodeType sourceNodeType = sourceNode.FirstChild.NodeType;

                io_targetDocument.DocumentElement.RemoveChild(sourceNode);

                XmlNode datePatternNode = io_targetDocument.CreateNode(XmlNodeType.Element, tagitem.Value, "http://schemas.microsoft.com/winfx/2006/xaml");

                XmlNode cDataSectionNode = io_targetDocument.CreateNode(sourceNodeType, string.Empty, string.Empty);
                cDataSectionNode.InnerText = sourceText;
                datePatternNode.AppendChild(cDataSectionNode);

                dateSettingsNode.AppendChild(datePatternNode);
            }

            XmlNode amDesignatorNode = io_targetDocument.CreateNode(XmlNodeType.Element,
                                                                       FAVORITEANNOTATION_AMDESIGNATOR_TAG,
                                                                       "http://schemas.microsoft.com/winfx/2006/xaml");

            // The designators come from the culture of the thread running the upgrade, not from
            // the stored pattern culture. On an en-US thread, for example, the designator stored
            // here is "AM".
            XmlNode amDesignatorCDataNode = io_targetDocument.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
            amDesignatorCDataNode.InnerText = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
            amDesignatorNode.AppendChild(amDesignatorCDataNode);
            dateSettingsNode.AppendChild(amDesignatorNode);

            XmlNode pmDesignatorNode = io_targetDocument.CreateNode(XmlNodeType.Element,
                                                                       FAVORITEANNOTATION_PMDESIGNATOR_TAG,
                                                                       "http://schemas.microsoft.com/winfx/2006/xaml");

            // Built the same way as the AM designator and appended right after it, so
            // DateSettingsData ends with AMDesignator followed by PMDesignator.
            XmlNode pmDesignatorCDataNode = io_targetDocument.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
            pmDesignatorCDataNode.InnerText = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
            pmDesignatorNode.AppendChild(pmDesignatorCDataNode);
            dateSettingsNode.AppendChild(pmDesignatorNode);

            io_targetDocument.DocumentElement.AppendChild(dateSettingsNode);
        }

        /// <summary>
        /// Runs the type-specific 4.1 conversion, then the popup conversion for every type, and
        /// last removes Text. The removal has to come after the type-specific step, because the
        /// text and date-stamp branches read Text. The returned flag is set to true before it is
        /// returned.
        /// </summary>
        private bool complementFavoriteAnnotationChildDataV410(XmlDocument io_targetDocument)
        {
            bool operationOK = false;

            XmlNode annotationTypeNode = this.getFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_ANNOTATIONTYPE_TAG);
            string annotationType = (annotationTypeNode != null) ? annotationTypeNode.InnerText : string.Empty;

            // The plain text type name is the same string as the Text tag constant, so that
            // constant is compared here together with "TextBox" and "TextMemo".
            if ((annotationType.Equals(FAVORITEANNOTATION_TEXT_TAG) == true)
                ||
                (annotationType.Equals("TextBox") == true)
                ||
                (annotationType.Equals("TextMemo") == true))
            {
                complementFavoriteTextAnnotationV410(io_targetDocument);
                operationOK = true;
            }
            else if (annotationType.Equals("TextStampV310") == true)
            {
                complementFavoriteTextStampAnnotationV410(io_targetDocument);
                operationOK = true;
            }
            else if (annotationType.Equals("DateStamp") == true)
            {
                complementFavoriteDateStampAnnotationV410(io_targetDocument);
                operationOK = true;
            }

            // Every annotation type gets a PopupTextParagraph, even types that match no branch
            // above.
            this.complementFavoritePopupV410(io_targetDocument);
            operationOK = true;
            if (this.removeFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_TEXT_TAG) == true)
            {
                operationOK = true;
            }

            return operationOK;
        }

        /// <summary>
        /// Converts Text and its TextProperty into a TextParagraph appended to the root, then
        /// removes TextProperty. Text must be present because its text is split into lines. Text
        /// itself is left in place for the dispatcher to remove afterwards.
        /// </summary>
        private void complementFavoriteTextAnnotationV410(XmlDocument io_targetDocument)
        {
            XmlNode textValueNode = this.getFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_TEXT_TAG);
            XmlNode textPropertyNode = this.getFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_TEXTPROPERTY_TAG);

            XmlNode textParagraphNode = createParagraphNodeV410(io_targetDocument,
                                                                FAVORITEANNOTATION_TEXTPARAGRAPH_TAG,
                                                                textValueNode,
                                                                textPropertyNode);

            io_targetDocument.DocumentElement.AppendChild(textParagraphNode);

            if (textPropertyNode != null)
            {
                io_targetDocument.DocumentElement.RemoveChild(textPropertyNode);
            }
        }

        /// <summary>
        /// Replaces PopupText and PopupTextProperty with a PopupTextParagraph. When the popup text
        /// is missing or empty, the result is an empty PopupTextParagraph element with no paragraph
        /// list. In both cases the old popup children are removed after the new node is appended.
        /// </summary>
        private void complementFavoritePopupV410(XmlDocument io_targetDocument)
        {
            XmlNode popupTextNode = this.getFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_POPUPTEXT_TAG);
            XmlNode popupTextPropertyNode = this.getFavoriteAnnotationNode(io_targetDocument, FAVORITEANNOTATION_POPUPTEXTPROPERTY_TAG);

            XmlNode popupTextParagraphNode;
            if ((popupTextNode != null) && (string.IsNullOrEmpty(popupTextNode.InnerText) == false))
            {
                popupTextParagraphNode = createParagraphNodeV410(io_targetDocument,
                                                                    FAVORITEANNOTATION_POPUPTEXTPARAGRAPH_TAG,
                                                                    popupTextNode,
                                                                    popupTextPropertyNode);
            }
            else
            {
                popupTextParagraphNode = createFavoriteAnnotationNode(io_targetDocument,
                                                                      FAVORITEANNOTATION_POPUPTEXTPARAGRAPH_TAG);
            }

            io_targetDocument.DocumentElement.AppendChild(popupTextParagraphNode);

            if (popupTextNode != null)
            {
                io_targetDocument.DocumentElement.RemoveChild(popupTextNode);
            }

            if (popupTextPropertyNode != null)
            {
                io_targetDocument.DocumentElement.RemoveChild(popupTextPropertyNode);
            }
        }

        /// <summary>
        /// Builds root &gt; ParagraphList &gt; one Paragraph per line. Each Paragraph holds
        /// TextAlignment "Left", LineHeight "1" and a RunList with one Run. The Run carries the
        /// copied run properties followed by a Text CDATA with that line's text. Only the seven
        /// tags accepted by isRunInfoPropertyTag are copied from the property node into the Run.
        /// </summary>
        private static XmlNode createParagraphNodeV410(XmlDocument i_document, string i_rootNodeName, XmlNode i_textNode, XmlNode i_textPropertyNode)
        {
            const double DEFAULT_LINEHEIGHT = 1d;

            XmlNode paragraphNode = createFavoriteAnnotationNode(i_document, i_rootNodeName);

            XmlNode runNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_RUN_TAG);
            if (i_textPropertyNode != null)
            {
                foreach (XmlNode propertyNode in i_textPropertyNode.ChildNodes)
                {
                    // The check uses each child's qualified Name. A child written with a prefix,
                    // such as x:FontColor, does not equal "FontColor" and is skipped.
                    if (isRunInfoPropertyTag(propertyNode.Name) == true)
                    {
                        runNode.AppendChild(propertyNode.CloneNode(true));
                    }
                }
            }

            // Template paragraph whose alignment and line-height children are cloned into every
            // line's paragraph.
            XmlNode dfltParagraphNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_PARAGRAPH_TAG);

            XmlNode dfltTextAlignmentNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_TEXTALIGNMENT_TAG);
            dfltTextAlignmentNode.InnerText = TextAlignment.Left.ToString();
            dfltParagraphNode.AppendChild(dfltTextAlignmentNode);

            XmlNode dfltTextLineHeightNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_LINEHEIGHT_TAG);
            dfltTextLineHeightNode.InnerText = DEFAULT_LINEHEIGHT.ToString(CultureInfo.InvariantCulture);
            dfltParagraphNode.AppendChild(dfltTextLineHeightNode);

            XmlNode paragraphLineNodes = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_PARAGRAPHLIST_TAG);
            // Splitting on Environment.NewLine always yields at least one element. Empty text
            // gives one paragraph with an empty CDATA, and "ab" followed by a trailing newline
            // gives "ab" plus an empty last line, so two paragraphs.
            string[] paragraphLines = i_textNode.InnerText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            for (int lineno = 0; lineno < paragraphLines.Length; lineno++)
            {
                // The Run template is cloned for each line. Appending the same node twice would
                // move it, and only the last paragraph would keep a run.
                XmlNode paragraphLineRunNode = runNode.CloneNode(true);

                XmlNode paragraphLineTextNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_TEXT_TAG);
                // The separator is put back on every line except the last, so joining all runs
                // restores the text. Example: "ab", newline, "cd" gives runs "ab" plus newline,
                // and "cd".
                if (lineno < paragraphLines.Length - 1)
                {
                    paragraphLines[lineno] = paragraphLines[lineno] + Environment.NewLine;
                }
                // The CDATA section's markup is assigned as InnerXml, so the Text element ends up
                // holding a real CDATA child rather than escaped text.
                XmlCDataSection paragraphLineTextCDataSection = i_document.CreateCDataSection(paragraphLines[lineno]);
                paragraphLineTextNode.InnerXml = paragraphLineTextCDataSection.OuterXml;
                paragraphLineRunNode.AppendChild(paragraphLineTextNode);

                XmlNode paragraphLineRunListNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_RUNLIST_TAG);
                paragraphLineRunListNode.AppendChild(paragraphLineRunNode);

                XmlNode paragraphLineNode = dfltParagraphNode.CloneNode(true);
                paragraphLineNode.AppendChild(paragraphLineRunListNode);

                paragraphLineNodes.AppendChild(paragraphLineNode);
            }

            paragraphNode.AppendChild(paragraphLineNodes);

            return paragraphNode;
        }

        /// <summary>
        /// Returns true for the seven run-level tags: FontColor, FontName, FontSize, IsBold,
        /// IsItalic, IsStrikethrough and IsUnderline. Any other tag, such as FontFamily, returns
        /// false and is left out of runs.
        /// </summary>
        private static bool isRunInfoPropertyTag(string i_tagName)
        {
            bool isTarget = false;

            if ((i_tagName == FAVORITEANNOTATION_FONTCOLOR_TAG)
                ||
                (i_tagName == FAVORITEANNOTATION_FONTNAME_TAG)
                ||
                (i_tagName == FAVORITEANNOTATION_FONTSIZE_TAG)
                ||
                (i_tagName == FAVORITEANNOTATION_ISBOLD_TAG)
                ||
                (i_tagName == FAVORITEANNOTATION_ISITALIC_TAG)
                ||
                (i_tagName == FAVORITEANNOTATION_ISSTRIKETHROUGH_TAG)
                ||
                (i_tagName == FAVORITEANNOTATION_ISUNDERLINE_TAG))
            {
                isTarget = true;
            }

            return isTarget;
        }

        /// <summary>
        /// Turns a 3.1 text stamp into "HorizontalTextStampV410" with a StampType of Text and a
        /// BlockDataList of one to three blocks. The blocks are built from UpperText, MiddleText
        /// and LowerText and all share one copied TextProperty and a "Left" alignment. BaseColor,
        /// TextProperty and the three line elements are then removed.
        /// </summary>
        private void complementFavoriteTextStampAnnotationV410(XmlDocument io_document)
        {
            const string UPPERTEXT_TAG = "UpperText";
            const string MIDDLETEXT_TAG = "MiddleText";
            const string LOWERTEXT_TAG = "LowerText";

            // AnnotationType must exist here, which the dispatcher already checked when it matched
            // "TextStampV310".
            this.getFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_ANNOTATIONTYPE_TAG).InnerText = "HorizontalTextStampV410";

            XmlNode stampTypeNode = createFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_STAMPTYPE_TAG);
            stampTypeNode.InnerText = DtStampStyles.Text.ToString();
            io_document.DocumentElement.AppendChild(stampTypeNode);

            XmlNode blockDataListNode = createFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_BLOCKDATALIST_TAG);

            // The copy must be made before TextProperty is removed below, because it reads the
            // original TextProperty.
            XmlNode textPropertyNode = createBlockTextPropertyNode(io_document);

            XmlNode alignmentNode = createFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_TEXTSTAMP_ALIGNMENT_TAG, DtTextStampAlignment.Left.ToString());

            XmlNode upperTextNode = getFavoriteAnnotationNode(io_document, UPPERTEXT_TAG);
            XmlNode middleTextNode = getFavoriteAnnotationNode(io_document, MIDDLETEXT_TAG);
            XmlNode lowerTextNode = getFavoriteAnnotationNode(io_document, LOWERTEXT_TAG);

            bool usedMiddle = false;
            bool usedLower = false;
            // A non-empty lower line forces a middle block even when the middle line is missing or
            // empty. Upper "A", middle empty and lower "B" gives three blocks: Normal "A", Date "",
            // Normal "B". Upper "A" and middle "M" with lower empty gives two blocks; upper alone
            // gives one.
            if ((lowerTextNode != null) && (string.IsNullOrEmpty(lowerTextNode.InnerText) == false))
            {
                usedMiddle = true;
                usedLower = true;
            }
            else if ((middleTextNode != null) && (string.IsNullOrEmpty(middleTextNode.InnerText) == false))
            {
                usedMiddle = true;
                usedLower = false;
            }
            else
            {
                usedMiddle = false;
                usedLower = false;
            }

            // The upper block is always written as Normal, even when UpperText is missing. In that
            // case the block gets an empty Text.
            XmlNode BlockDataNode = createBlockDataNode(io_document, DtBlockType.Normal.ToString(), upperTextNode, textPropertyNode, alignmentNode);
            blockDataListNode.AppendChild(BlockDataNode);

            if (usedMiddle == true)
            {
                BlockDataNode = createBlockDataNode(io_document, DtBlockType.Date.ToString(), middleTextNode, textPropertyNode, alignmentNode);
                blockDataListNode.AppendChild(BlockDataNode);
            }

            if (usedLower == true)
            {
                BlockDataNode = createBlockDataNode(io_document, DtBlockType.Normal.ToString(), lowerTextNode, textPropertyNode, alignmentNode);
                blockDataListNode.AppendChild(BlockDataNode);
            }

            io_document.DocumentElement.AppendChild(blockDataListNode);

            // Removal comes after every block has been built, since the builders read TextProperty
            // and the line nodes.
            this.removeFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_BASECOLOR_TAG);

            this.removeFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_TEXTPROPERTY_TAG);

            // These nodes were found before the blocks were built. Any that were missing are null
            // and are skipped by the static overload.
            removeFavoriteAnnotationNode(upperTextNode);
            removeFavoriteAnnotationNode(middleTextNode);
            removeFavoriteAnnotationNode(lowerTextNode);
        }

        /// <summary>
        /// Adds a BlockDataList holding one Date block made from Text, with the copied TextProperty
        /// and no alignment element. BaseColor and TextProperty are then removed, and Text is left
        /// for the dispatcher to remove.
        /// </summary>
        private void complementFavoriteDateStampAnnotationV410(XmlDocument io_document)
        {
            XmlNode blockDataListNode = createFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_BLOCKDATALIST_TAG);

            XmlNode textPropertyNode = createBlockTextPropertyNode(io_document);

            XmlNode textNode = getFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_TEXT_TAG);

            XmlNode blockNode = createBlockDataNode(io_document, DtBlockType.Date.ToString(), textNode, textPropertyNode, null);
            blockDataListNode.AppendChild(blockNode);

            io_document.DocumentElement.AppendChild(blockDataListNode);

            this.removeFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_BASECOLOR_TAG);

            this.removeFavoriteAnnotationNode(io_document, FAVORITEANNOTATION_TEXTPROPERTY_TAG);
        }

        /// <summary>
        /// Copies fifteen named children of the root's TextProperty, in a fixed order, into a new
        /// TextProperty element that is not attached to the document. The original TextProperty and
        /// all fifteen children must exist in the XAML namespace, because each lookup result is
        /// cloned without a null check. Callers clone the returned node into each block.
        /// </summary>
        private XmlNode createBlockTextPropertyNode(XmlDocument i_document)
        {
            XmlNode dfltTextPropertyNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_TEXTPROPERTY_TAG);

            XmlNode textPropertyNode = getFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_TEXTPROPERTY_TAG);
            XmlNode copyNode = null;

            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTCOLOR_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTFAMILY_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTNAME_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTSIZE_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTSTRETCH_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTSTYLE_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_FONTWEIGHT_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_ISBOLD_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_ISITALIC_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_ISSTRIKETHROUGH_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_ISUNDERLINE_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_STYLEITALIC_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_STYLENORMAL_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_WEIGHTBOLD_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));
            copyNode = getFavoriteAnnotationNode(textPropertyNode, FAVORITEANNOTATION_WEIGHTNORMAL_TAG);
            dfltTextPropertyNode.AppendChild(copyNode.CloneNode(true));

            return dfltTextPropertyNode;
        }

        /// <summary>
        /// Builds a BlockData holding, in order, a clone of the text properties, an optional clone
        /// of the alignment, BlockType and Text. Cloning lets one property or alignment node feed
        /// several blocks.
        /// </summary>
        private static XmlNode createBlockDataNode(XmlDocument i_document, string i_blockType, XmlNode i_sourceTextNode, XmlNode i_textPropertyNode, XmlNode i_alignNode)
        {
            XmlNode blockNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_BLOCKDATA_TAG);

            if (i_textPropertyNode != null)
            {
                blockNode.AppendChild(i_textPropertyNode.CloneNode(true));
            }

            if (i_alignNode != null)
            {
                blockNode.AppendChild(i_alignNode.CloneNode(true));
            }

            XmlNode blockTypeNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_BLOCKTYPE_TAG, i_blockType);
            blockNode.AppendChild(blockTypeNode);

            // InnerXml is copied, so a CDATA section in the source stays CDATA in the block. A
            // missing source node gives an empty Text element, as with the forced middle block.
            string sourceTextValue = (i_sourceTextNode != null) ? i_sourceTextNode.InnerXml : string.Empty;
            XmlNode textNode = createFavoriteAnnotationNode(i_document, FAVORITEANNOTATION_TEXT_TAG, sourceTextValue);
            blockNode.AppendChild(textNode);

            return blockNode;
        }
    }
}
