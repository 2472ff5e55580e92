/*
 * Upgrades a stamp-impression XML document in place from the older stamp layout to the V4.10
 * layout. ComplementXMLDocument is the entry point: it stores the document in m_document and reads
 * the major.minor Version under the elroVoStamp root. It then calls CDtStampControl.UpdateVersion
 * on that node and runs ComplementV410 on each Stamp child when the version read was below 4 or
 * exactly 4.0. For text stamps, the flat font, text and box elements are regrouped into new
 * FontData, BlockDataList and ShapeData elements, and the old elements are then removed; image
 * stamps only gain an Opacity element. The static helpers take the document as a parameter, while
 * the instance methods rely on m_document, which only ComplementXMLDocument sets.
 */
using System;
using System.Globalization;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>
    /// UserStamp(Ver3.10)→UserStamp(Ver4.10)補完用の基底クラス
    /// </summary>
    internal class CDtComplementUserStamp
    {
        #region 定数定義

        //
        // Stampアノテーションに関するXmlノード名
        //
        protected const string STAMPANNOTATION_IWDTSTAMP_TAG = "elroVoStamp";
        /// <summary>
        /// Element names are matched as relative XPath child lookups through SelectSingleNode or
        /// SelectNodes, so each name must match the stored element name exactly, including case.
        /// </summary>
        protected const string STAMPANNOTATION_STAMP_TAG = "Stamp";
        protected const string STAMPANNOTATION_STAMPTYPE_TAG = "StampType";
        protected const string STAMPANNOTATION_ISUPPERTEXT_TAG = "IsUpperText";
        protected const string STAMPANNOTATION_ISMIDDLETEXT_TAG = "IsMiddleText";
        protected const string STAMPANNOTATION_ISLOWERTEXT_TAG = "IsLowerText";
        protected const string STAMPANNOTATION_VERSION_TAG = "Version";
        protected const string STAMPANNOTATION_BLOCKDATALIST_TAG = "BlockDataList";
        protected const string STAMPANNOTATION_BLOCKDATA_TAG = "BlockData";
        protected const string STAMPANNOTATION_ALIGN_TAG = "Align";
        protected const string STAMPANNOTATION_ISUSE_TAG = "IsUse";
        protected const string STAMPANNOTATION_BLOCKTYPE_TAG = "BlockType";
        protected const string STAMPANNOTATION_SHAPEDATA_TAG = "ShapeData";
        protected const string STAMPANNOTATION_BOX_TAG = "Box";
        protected const string STAMPANNOTATION_BACKGROUND_TAG = "Background";
        protected const string STAMPANNOTATION_FONTDATA_TAG = "FontData";
        protected const string STAMPANNOTATION_FONTFAMILY_TAG = "FontFamily";
        protected const string STAMPANNOTATION_WIN32FONTNAME_TAG = "Win32FontName";
        protected const string STAMPANNOTATION_FONTSTRETCH_TAG = "FontStretch";
        protected const string STAMPANNOTATION_FONTSIZE_TAG = "FontSize";
        protected const string STAMPANNOTATION_FOREGROUND_TAG = "Foreground";
        protected const string STAMPANNOTATION_FONTSTYLE_TAG = "FontStyle";
        protected const string STAMPANNOTATION_TEXTDECORATION_TAG = "TextDecoration";
        protected const string STAMPANNOTATION_OPACITY_TAG = "Opacity";
        protected const string STAMPANNOTATION_TEXTORIENTATION_TAG = "TextOrientation";

        /// <summary>
        /// The lookup uses the prefixed qualified name, so an attribute counts only if it is
        /// literally written with the x prefix.
        /// </summary>
        protected const string STAMPANNOTATION_UID_ATTRIBUTE = "x:Uid";

        #endregion

        #region Fieldの宣言

        /// <summary>
        /// スタンプ情報XMLドキュメント
        /// </summary>
        private XmlDocument m_document;

        /// <summary>
        /// V3.10判定用タグ名
        /// </summary>
        private static string[] s_forV310TextStampCheckTags;
        #endregion

        #region メンバー変数

        /// <summary>
        /// ロガー
        /// </summary>
        protected CIwLogger m_logger;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtComplementUserStamp()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logger">ロガー</param>
        internal CDtComplementUserStamp(CIwLogger i_logger)
        {
            // The logger must be non-null, because ComplementXMLDocument logs before any other
            // step; the protected parameterless constructor leaves it null.
            m_logger = i_logger;
        }

        #region 公開メソッド

        /// <summary>
        /// 印影XMLドキュメントを補完する
        /// </summary>
        /// <param name="i_document">印影XMLドキュメント</param>
        internal void ComplementXMLDocument(XmlDocument i_document)
        {
            /*---------------------------------------------------
             処理
            ---------------------------------------------------*/
            m_logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_document);

            // The finally block writes the end log even when the null check, int.Parse or a
            // conversion step throws; the exception still reaches the caller.
            try
            {
                // 信頼性見直し Bug #91778 対応
                if ( i_document == null )
                {
                    // The error is logged before it is thrown, so the log records the missing
                    // argument even if the caller swallows the exception.
                    ArgumentNullException err = new ArgumentNullException("i_document");
                    m_logger.LogError("{0}", err.Message);
                    throw err;
                }

                // Stored for the instance methods ConvertTextStampToV410TextStamp and
                // ComplementImageStampV410, which build new elements from m_document rather than
                // from a parameter.
                m_document = i_document;

                //Versionを取得する
                XmlNode root = m_document.SelectSingleNode(STAMPANNOTATION_IWDTSTAMP_TAG);

                // Both stay 0 when Version is missing or has no dot, so such documents are treated
                // as old and get converted.
                int major = 0;
                int minor = 0;

                // The document element must be elroVoStamp; otherwise root is null here.
                XmlNode versionNode = root.SelectSingleNode(STAMPANNOTATION_VERSION_TAG);
                if (versionNode != null)
                {
                    // Example: "3.10" splits into "3" and "10", giving major 3 and minor 10; "3"
                    // alone gives one part, so the version stays 0.0; a third part such as in
                    // "3.10.2" is ignored.
                    string[] value = versionNode.InnerText.Split('.');
                    if (value != null && 2 <= value.Length)
                    {
                        // int.Parse throws FormatException for a non-numeric part such as "3.x",
                        // and that aborts the whole upgrade.
                        major = int.Parse(value[0], CultureInfo.InvariantCulture);
                        minor = int.Parse(value[1], CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // A missing Version becomes an empty element placed first under the root, so
                    // UpdateVersion always receives a node.
                    versionNode = CreateElement(m_document, STAMPANNOTATION_VERSION_TAG);
                    root.InsertBefore(versionNode, root.FirstChild);
                }

                //バージョンを合わせる。
                CDtStampControl.UpdateVersion(versionNode);

                //新規の要素を生成
                foreach (XmlNode stampNode in root.SelectNodes(STAMPANNOTATION_STAMP_TAG))
                {
                    //V4.10への補正
                    if (major < 4 || (major == 4 && minor == 0))
                    {
                        // The condition is tested against the version read before UpdateVersion,
                        // so the update does not change the decision. Example: "3.10" and "4.0"
                        // convert, while "4.10", "4.1" and "5.0" are left as they are.
                        ComplementV410(stampNode);
                    }
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 共通処理

        /// <summary>
        /// 指定されたXmlDocumentにElementを作成する。
        /// </summary>
        /// <param name="i_document">XmlDocument</param>
        /// <param name="i_tagName">タグ名</param>
        /// <returns>生成したNode</returns>
        protected static XmlElement CreateElement(XmlDocument i_document, string i_tagName)
        {
            return i_document.CreateElement(i_tagName);
        }

        /// <summary>
        /// 指定されたXmlDocumentにElementをクローンで生成する。
        /// 複製後のタグ名を変更する。(i_newTagNameが指定された場合に有効)
        /// </summary>
        /// <param name="i_document">XmlDocument</param>
        /// <param name="i_parentNode">クローン元の親ノード</param>
        /// <param name="i_tagName">クローンするタグ名</param>
        /// <param name="i_newTagName">複製後のタグ名</param>
        /// <returns>生成したNode</returns>
        protected static XmlNode CloneElement(XmlDocument i_document, XmlNode i_parentNode, string i_tagName, string i_newTagName = null)
        {
            XmlNode toReturn = null;
            // Only the first child with that name is used; if there is none, null is returned and
            // callers skip the append.
            XmlNode sourceNode = i_parentNode.SelectSingleNode(i_tagName);
            if (sourceNode != null)
            {
                // 複製後のタグ名が未指定の場合
                if (string.IsNullOrEmpty(i_newTagName))
                {
                    // A deep clone copies the subtree and attributes and leaves the source in the
                    // stamp; RemoveTextStampNodeV410 needs that source to still be there so it can
                    // delete it later.
                    toReturn = sourceNode.CloneNode(true);
                }
                else
                {
                    // Renaming needs a new element, because an XmlNode's name cannot be changed
                    // after creation.
                    toReturn = CreateRenamedElement(i_document, sourceNode, i_newTagName);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// リネームされたElementを生成する
        /// </summary>
        /// <param name="i_document">XmlDocument</param>
        /// <param name="i_sourceNode">リネーム元</param>
        /// <param name="i_tagName">リネーム後のタグ名</param>
        /// <returns>新規に作成されたNode</returns>
        protected static XmlNode CreateRenamedElement(XmlDocument i_document, XmlNode i_sourceNode, string i_tagName, bool i_createEmpty = true)
        {
            // Returns null only when the source is null and i_createEmpty is false; with the
            // default true, a missing source still yields an empty element.
            XmlNode toReturn = null;
            if (i_sourceNode != null)
            {
                //Elementの生成
                XmlElement renamedElement = CreateElement(i_document, i_tagName);

                //InnerXmlをコピー
                renamedElement.InnerXml = i_sourceNode.InnerXml;

                //Attributeをコピー
                if (0 < i_sourceNode.Attributes.Count)
                {
                    // The guard only skips an empty loop; for an element source the Attributes
                    // collection is non-null.
                    foreach (XmlAttribute attribute in i_sourceNode.Attributes) //Attribute
                    {
                        // Each attribute is cloned because an XmlAttribute can belong to only one
                        // element, and SetAttributeNode rejects one that is still owned by the
                        // source.
                        renamedElement.SetAttributeNode((XmlAttribute)attribute.CloneNode(true));
                    }
                }
                toReturn = renamedElement;
            }
            else if (i_createEmpty)
            {
                //中身のないレコードを生成する。
                toReturn = CreateElement(i_document, i_tagName);
            }

            return toReturn;
        }

        /// <summary>
        /// ノードを削除する
        /// </summary>
        /// <param name="i_parentNode">削除するノードの親ノード</param>
        /// <param name="i_tagName">削除するノードのタグ名</param>
        protected static void RemoveNode(XmlNode i_parentNode, string i_tagName)
        {
            // Only the first matching child is removed; any duplicates with the same name stay in
            // the stamp.
            XmlNode targetNode = i_parentNode.SelectSingleNode(i_tagName);
            if (targetNode != null)
            {
                i_parentNode.RemoveChild(targetNode);
            }
        }

        /// <summary>
        /// boolの値を取得する
        /// </summary>
        /// <param name="i_parentNode">対象の親XmlNode</param>
        /// <param name="i_tagName">対象のタグ名</param>
        /// <returns>boolの値</returns>
        protected static bool GetBooleanValue(XmlNode i_parentNode, string i_tagName)
        {
            // Defaults to false when the parent or the child element is missing, so an absent flag
            // reads as off.
            bool toReturn = false;

            if (i_parentNode != null)
            {
                XmlNode node = i_parentNode.SelectSingleNode(i_tagName);
                if (node != null)
                {
                    // bool.Parse accepts "True" or "False" in any case, with surrounding
                    // whitespace; text such as "1" or an empty element throws FormatException.
                    toReturn = bool.Parse(node.InnerText);
                }
            }

            return toReturn;
        }

        #endregion

        #region V3.10 → V4.10への補正

        /// <summary>
        /// Stampアノテーションを補正する。
        /// V3.10→V4.10への補正
        /// </summary>
        /// <param name="io_stampNode">StampアノテーションのXmlNode</param>
        protected virtual void ComplementV410(XmlNode io_stampNode)
        {
            //StampTypeを取得する
            XmlNode stampTypeNode = io_stampNode.SelectSingleNode(STAMPANNOTATION_STAMPTYPE_TAG);
            // Stamps without a StampType, or with a type other than the two exact, case-sensitive
            // values below, pass through unchanged.
            if (stampTypeNode != null)
            {
                //Text
                if (stampTypeNode.InnerText.Equals("TextStamp"))
                {
                    // Handles text stamps that have neither the Is*Text flags nor a BlockDataList,
                    // turning them into a single block.
                    ConvertTextStampToV410TextStamp(io_stampNode);
                    // Runs after the call above. If that call already appended a BlockDataList,
                    // IsV410TextStamp is now true and this call does nothing, so at most one of
                    // the two converts a stamp.
                    ConvertV310TextStampToV410TextStamp(m_document, io_stampNode);
                    // Removal must come last, because both conversions read Text, the font
                    // elements, Box and Foreground from the stamp.
                    RemoveTextStampNodeV410(io_stampNode);
                }
                //Image
                else if (stampTypeNode.InnerText.Equals("ImageStamp"))
                {
                    // Image stamps get only the Opacity element; no block, shape or orientation
                    // data is built for them.
                    ComplementImageStampV410(io_stampNode);
                }
            }
        }

        /// <summary>
        /// 2016_8_29以前のテキスト印影かどうか
        /// </summary>
        /// <param name="i_stampNode"></param>
        /// <returns></returns>
        protected static bool IsV310TextStamp(XmlNode i_stampNode)
        {
            bool toRet = false;

            // The tag array is built on first use and reused afterwards; a concurrent first call
            // could build it twice with the same contents.
            if (s_forV310TextStampCheckTags == null)
            {
                s_forV310TextStampCheckTags = new[]
                    {
                        STAMPANNOTATION_ISUPPERTEXT_TAG, STAMPANNOTATION_ISMIDDLETEXT_TAG, STAMPANNOTATION_ISLOWERTEXT_TAG
                    };
            }

            // Only the presence of a flag element counts, not its value, so IsUpperText containing
            // False still marks the stamp as the three-line layout.
            foreach (var tag in s_forV310TextStampCheckTags)
            {
                if (i_stampNode.SelectSingleNode(tag) != null)
                {
                    toRet = true;
                    break;
                }
            }

            return toRet;
        }

        /// <summary>
        /// 2016_8_29以後のテキスト印影かどうか
        /// </summary>
        /// <param name="i_stampNode"></param>
        /// <returns></returns>
        protected static bool IsV410TextStamp(XmlNode i_stampNode)
        {
            // A BlockDataList element marks a stamp that already has the new layout, so both
            // conversions skip it.
            if (i_stampNode.SelectSingleNode(STAMPANNOTATION_BLOCKDATALIST_TAG) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// V3.10テキスト印影をV4.10テキスト印影に変換する
        /// </summary>
        /// <param name="io_stampNode"></param>
        protected void ConvertTextStampToV410TextStamp(XmlNode io_stampNode)
        {
            bool isV310TextStamp = IsV310TextStamp(io_stampNode);
            bool isV410TextStamp = IsV410TextStamp(io_stampNode);

            // Example: a stamp holding only Text and font elements gets one TextBlock; a stamp
            // holding IsUpperText is left to ConvertV310TextStampToV410TextStamp.
            if (!isV310TextStamp && !isV410TextStamp)
            {
                //FontDataを生成
                XmlNode fontDataNode = CreateFontDataNode(m_document, io_stampNode);

                //Block情報を生成
                XmlNode blockDataListNode = CreateElement(m_document, STAMPANNOTATION_BLOCKDATALIST_TAG);

                // When Text is missing, IsUse becomes False, and CreateBlockNode then writes only
                // FontData and IsUse for the block.
                XmlNode textNode = io_stampNode.SelectSingleNode("Text");
                bool isUse = (textNode != null) ? true : false;
                XmlNode blockDataNode = CreateBlockNode(m_document, DtStampBlockType.TextBlock, isUse, textNode, fontDataNode);
                blockDataListNode.AppendChild(blockDataNode);

                //StampAnnotation
                io_stampNode.AppendChild(blockDataListNode);

                //ShapeData、TextOrientation
                convertCommonProcToV410Stamp(m_document, io_stampNode);
            }
        }

        /// <summary>
        /// V3.10テキスト印影をV4.10テキスト印影に変換する
        /// </summary>
        internal static void ConvertV310TextStampToV410TextStamp(XmlDocument i_document, XmlNode io_stampNode)
        {
            // Static with an explicit document parameter, so it can run on a stamp node without
            // ComplementXMLDocument having set m_document.
            bool isV310TextStamp = IsV310TextStamp(io_stampNode);
            bool isV410TextStamp = IsV410TextStamp(io_stampNode);

            // Runs only for the three-line layout that has not yet been converted, which also
            // makes a repeated call on the same stamp do nothing.
            if (isV310TextStamp && !isV410TextStamp)
            {
                //FontDataを生成
                XmlNode fontDataNode = CreateFontDataNode(i_document, io_stampNode);

                //Block情報を生成
                XmlNode blockDataListNode = CreateElement(i_document, STAMPANNOTATION_BLOCKDATALIST_TAG);

                //Block情報の生成
                bool isUpperText = GetBooleanValue(io_stampNode, STAMPANNOTATION_ISUPPERTEXT_TAG);
                // Each flag defaults to false when its element is missing; a flag value that is
                // not a valid boolean throws here.
                bool isMiddleText = GetBooleanValue(io_stampNode, STAMPANNOTATION_ISMIDDLETEXT_TAG);
                bool isLowerText = GetBooleanValue(io_stampNode, STAMPANNOTATION_ISLOWERTEXT_TAG);

                XmlNode textNode = null;
                XmlNode blockDataNode = null;

                //UpperTextをBlockにセットする。
                textNode = io_stampNode.SelectSingleNode("UpperText");
                // The upper block is always appended, even when IsUpperText is false, so it always
                // takes the first position in the list.
                blockDataNode = CreateBlockNode(i_document, DtStampBlockType.TextBlock, isUpperText, textNode, fontDataNode);
                blockDataListNode.AppendChild(blockDataNode);

                //MiddleTextをBlockにセットする。
                if (isMiddleText || isLowerText)
                {
                    // The middle block is also written when only the lower line is used, so the
                    // lower text stays in the third position. Example: Upper True, Middle False,
                    // Lower True gives TextBlock(True), RectangleBlock(False), TextBlock(True);
                    // Upper alone gives one block.
                    textNode = io_stampNode.SelectSingleNode("MiddleText");
                    blockDataNode = CreateBlockNode(i_document, DtStampBlockType.RectangleBlock, isMiddleText, textNode, fontDataNode);
                    blockDataListNode.AppendChild(blockDataNode);
                }

                //LowerTextをBlockにセットする。
                if (isLowerText)
                {
                    // Unlike the middle line, the lower block is written only when its own flag is
                    // true, so its IsUse is always True here.
                    textNode = io_stampNode.SelectSingleNode("LowerText");
                    blockDataNode = CreateBlockNode(i_document, DtStampBlockType.TextBlock, isLowerText, textNode, fontDataNode);
                    blockDataListNode.AppendChild(blockDataNode);
                }

                //StampAnnotation
                io_stampNode.AppendChild(blockDataListNode);

                //ShapeData、TextOrientation
                convertCommonProcToV410Stamp(i_document, io_stampNode);
            }
        }

        /// <summary>
        /// FontData情報を生成する
        /// </summary>
        /// <param name="i_document">document情報</param>
        /// <param name="i_stampNode"></param>
        /// <returns></returns>
        protected static XmlNode CreateFontDataNode(XmlDocument i_document, XmlNode i_stampNode)
        {
            // The result is never null: a stamp with no font elements yields an empty FontData
            // element.
            XmlNode fontData = CreateElement(i_document, STAMPANNOTATION_FONTDATA_TAG);
            XmlNode fontDataChildNode = null;

            // Children are copied in a fixed order, font family first and text decoration last,
            // and any tag the stamp lacks is skipped.
            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_FONTFAMILY_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_WIN32FONTNAME_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_FONTSTRETCH_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_FONTSIZE_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_FOREGROUND_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_FONTSTYLE_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            fontDataChildNode = CloneElement(i_document, i_stampNode, STAMPANNOTATION_TEXTDECORATION_TAG);
            if (fontDataChildNode != null) fontData.AppendChild(fontDataChildNode);

            return fontData;
        }

        /// <summary>
        /// Block情報を生成する
        /// </summary>
        /// <param name="i_document"></param>
        /// <param name="i_blockType"></param>
        /// <param name="i_isUse"></param>
        /// <param name="i_textNode"></param>
        /// <param name="i_fontDataNode"></param>
        /// <returns></returns>
        protected static XmlNode CreateBlockNode(XmlDocument i_document, DtStampBlockType i_blockType, bool i_isUse, XmlNode i_textNode, XmlNode i_fontDataNode)
        {
            XmlNode blockData = CreateElement(i_document, STAMPANNOTATION_BLOCKDATA_TAG);
            XmlNode blockDataChildNode = null;

            // The same FontData node is passed for every block, so each block gets its own deep
            // copy; appending the shared node directly would move it out of the previous block.
            blockData.AppendChild(i_fontDataNode.CloneNode(true));

            blockDataChildNode = CreateElement(i_document, STAMPANNOTATION_ISUSE_TAG);
            // bool.ToString writes "True" or "False", which GetBooleanValue can parse back.
            blockDataChildNode.InnerText = i_isUse.ToString();
            blockData.AppendChild(blockDataChildNode);

            // A block that is not used keeps only FontData and IsUse, with no Align, BlockType or
            // Text.
            if (i_isUse)
            {
                blockDataChildNode = CreateElement(i_document, STAMPANNOTATION_ALIGN_TAG);
                // Every converted block that is in use is centre-aligned; the old layout stores no
                // alignment.
                blockDataChildNode.InnerText = DtStampAlignType.Center.ToString();
                blockData.AppendChild(blockDataChildNode);

                blockDataChildNode = CreateElement(i_document, STAMPANNOTATION_BLOCKTYPE_TAG);
                blockDataChildNode.InnerText = i_blockType.ToString();
                blockData.AppendChild(blockDataChildNode);

                // UpperText, MiddleText or LowerText is renamed to Text here; a missing source
                // still yields an empty Text element.
                blockDataChildNode = CreateRenamedElement(i_document, i_textNode, "Text");
                blockData.AppendChild(blockDataChildNode);
            }

            return blockData;
        }

        /// <summary>
        /// ShapeData情報を生成する
        /// </summary>
        /// <param name="i_document"></param>
        /// <param name="io_stampNode"></param>
        /// <returns></returns>
        protected static XmlNode CreateShapeDataNode(XmlDocument i_document, XmlNode io_stampNode)
        {
            // Box is copied as it is, and the stamp's Foreground is copied a second time as
            // Background, so the one Foreground value feeds both FontData and ShapeData.
            XmlElement shapeDataNode = CreateElement(i_document, STAMPANNOTATION_SHAPEDATA_TAG);
            XmlNode shapeChildNode = null;

            //Box
            shapeChildNode = CloneElement(i_document, io_stampNode, STAMPANNOTATION_BOX_TAG);
            if (shapeChildNode != null) shapeDataNode.AppendChild(shapeChildNode);

            //Background
            //    <!--背景色-->
            //    <Background x:Uid="Background">#FFBED6FF</Background>
            shapeChildNode = CloneElement(i_document, io_stampNode, STAMPANNOTATION_FOREGROUND_TAG, STAMPANNOTATION_BACKGROUND_TAG);

            // The cast yields null when the stamp has no Foreground, and then the Uid rewrite and
            // the append are both skipped.
            XmlElement bgXmlElement = shapeChildNode as XmlElement;
            string xmlUid = STAMPANNOTATION_UID_ATTRIBUTE;

            if (bgXmlElement != null && bgXmlElement.HasAttribute(xmlUid))
            {
                string attrValue = bgXmlElement.Attributes[xmlUid].Value;

                // Example: an x:Uid of "Foreground" becomes "Background", and "StampForeground1"
                // becomes "StampBackground1"; each occurrence of the substring is replaced.
                attrValue = attrValue.Replace(STAMPANNOTATION_FOREGROUND_TAG, STAMPANNOTATION_BACKGROUND_TAG);

                bgXmlElement.Attributes[xmlUid].Value = attrValue;
            }

            // ShapeData is returned even when it has no children, so every converted text stamp
            // gets one.
            if (shapeChildNode != null) shapeDataNode.AppendChild(shapeChildNode);
            return shapeDataNode;
        }

        /// <summary>
        /// TextStamp固有のTag情報を削除する
        /// </summary>
        /// <param name="io_stampNode"></param>
        internal static void RemoveTextStampNodeV410(XmlNode io_stampNode)
        {
            // The Is*Text flags and the line texts are removed only after their values have been
            // copied into BlockDataList.
            RemoveNode(io_stampNode, "Text");
            RemoveNode(io_stampNode, STAMPANNOTATION_ISUPPERTEXT_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_ISMIDDLETEXT_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_ISLOWERTEXT_TAG);
            RemoveNode(io_stampNode, "UpperText");
            RemoveNode(io_stampNode, "MiddleText");
            RemoveNode(io_stampNode, "LowerText");
            // Font, Foreground and Box elements are deleted here after being cloned into FontData
            // and ShapeData. StampType, BlockDataList, ShapeData and TextOrientation are not
            // touched.
            RemoveNode(io_stampNode, STAMPANNOTATION_FONTFAMILY_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_FONTSIZE_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_FOREGROUND_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_FONTSTYLE_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_BOX_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_TEXTDECORATION_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_FONTSTRETCH_TAG);
            RemoveNode(io_stampNode, STAMPANNOTATION_WIN32FONTNAME_TAG);
        }

        /// <summary>
        /// UserStampを補正する。
        /// V3.10→V4.10補正
        /// </summary>
        /// <param name="io_imageStampNode">イメージスタンプメアノテーションのXmlNode</param>
        protected void ComplementImageStampV410(XmlNode io_imageStampNode)
        {
            //2016/6/28 DataConvertの簡略化に伴い、イメージスタンプの読み込み時に配置位置・サイズ・向き・回転角度が初期化される問題の改修
            //        既存の印影情報内にOpacityが存在しない場合はXml読込時に初期化が行われる為、下記補正を行う。

            XmlNode node = CreateElement(m_document, STAMPANNOTATION_OPACITY_TAG);
            int value = 0;
            // The invariant culture writes the value as the plain text "0".
            node.InnerText = value.ToString(CultureInfo.InvariantCulture);

            // The element is appended after the stamp's existing children.
            io_imageStampNode.AppendChild(node);
        }

        /// <summary>
        /// テキスト印影・イメージ印影に対する共通処理。
        /// ShapeDataノード、TextOrientationノードを生成する
        /// </summary>
        /// <param name="i_document"></param>
        /// <param name="io_stampNode"></param>
        private static void convertCommonProcToV410Stamp(XmlDocument i_document, XmlNode io_stampNode)
        {
            //ShapeData
            XmlNode shapeDataNode = CreateShapeDataNode(i_document, io_stampNode);
            // Appended after BlockDataList, so a converted stamp ends with BlockDataList,
            // ShapeData and TextOrientation in that order.
            io_stampNode.AppendChild(shapeDataNode);

            //TextOrientation
            XmlNode eleNode = CreateElement(i_document, STAMPANNOTATION_TEXTORIENTATION_TAG);
            // Old text stamps store no orientation, so every converted stamp is set to Horizontal.
            eleNode.InnerText = DtTextOrientation.Horizontal.ToString();
            io_stampNode.AppendChild(eleNode);
        }
        #endregion
    }
}
