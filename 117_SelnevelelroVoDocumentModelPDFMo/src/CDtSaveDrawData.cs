/*
 * Packs one page's annotation XAML, and the image files it refers to, into a single XML stream.
 * MakeDrawData loads the XAML and has replaceImage check each Image Source, drop annotations whose
 * file cannot be used and replace good Sources with IDs recorded in two parallel instance
 * collections. It then writes a ticket element whose children are the newer-type annotations
 * (AnnotationAfterV200), the rest of the XAML as text (Annotation) and the images as Base64
 * (FileBinary). The collections live as long as the instance and are only added to, so a path
 * keeps its ID across calls and every recorded image is written again on later calls. When
 * annotations were dropped, a cleaned copy of the input also goes to a callback.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
#pragma warning disable 1591

    /// <summary>保存描画データファイル変換クラス</summary>
    public class CDtSaveDrawData
    {
        #region 保存描画データのドキュメント型

        /// <summary>
        /// Internal DTD subset written with the ticket's DOCTYPE; it declares only the Annotation
        /// element, with any content.
        /// </summary>
        private const string s_documentTypeString =
@"<!ELEMENT Annotation ANY>";

        #endregion 保存描画データのドキュメント型

        /// <summary>
        /// An image ID is this prefix followed by the path's index in m_imagePathCollection, e.g.
        /// Image0, Image1.
        /// </summary>
        private const string s_imageIDPrefix = "Image";

        /// <summary>
        /// Distinct local image paths in first-seen order; the entry at index n pairs with the ID
        /// at index n in m_imageIDCollection and with the n-th FileBinary written.
        /// </summary>
        private StringCollection m_imagePathCollection;

        /// <summary>
        /// IDs parallel to m_imagePathCollection; replaceImage always appends to both together.
        /// </summary>
        private StringCollection m_imageIDCollection;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSaveDrawData()
        {
            m_imagePathCollection = new StringCollection();
            m_imageIDCollection = new StringCollection();
        }

        #endregion コンストラクタ
        #region パブリック メソッド

        /// <summary>保存描画データ取得処理</summary>
        /// <param name="pageNo">ページ番号</param>
        /// <param name="xamlData">Xamlデータ</param>
        /// <param name="imageFileNotExistHandler">image要素のファイルが存在しない場合の通知処理</param>
        /// <param name="saveXamlChangeHandler">保存用Xaml文字列がimageファイル無しにより変更された場合の通知処理</param>
        /// <returns></returns>
        /// <remarks>保存描画データのストリーム取得処理</remarks>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        [SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "1")]
        public MemoryStream MakeDrawData(int pageNo, string xamlData, ImageFileNotExistHandler imageFileNotExistHandler, SaveXamlChangeHandler saveXamlChangeHandler)
        {
            // Returns an empty stream in three cases: the XAML is null or empty, it has no
            // Rotate_Grid text anywhere (a plain substring test), or its root has no children.
            // Otherwise it writes elroVoAnnotationTicket with PageNo, then AnnotationAfterV200, then
            // Annotation holding the older markup as escaped text, then one FileBinary per
            // distinct image.
            MemoryStream returnStream = null;

            if (string.IsNullOrEmpty(xamlData))
            {
                return new MemoryStream();
            }
            if (!xamlData.Contains(AnnotationGridNames.Rotate_Grid.ToString()))
            {
                return new MemoryStream();
            }

            XmlDocument xamlDataDocument = new XmlDocument();
            xamlDataDocument.LoadXml(xamlData);
            if (xamlDataDocument.DocumentElement.ChildNodes.Count == 0)
            {
                return new MemoryStream();
            }

            // 注記のChildをImageを含むか判定し、含む場合はStringCollectionで管理する。
            bool hasNotExistFileImage = replaceImage(xamlDataDocument, pageNo, imageFileNotExistHandler);

            // ファイルが存在しないimage要素を削除する
            string saveXamlData = string.Empty;
            if (hasNotExistFileImage)
            {
                // The cleaned copy is built from the original string, not from xamlDataDocument,
                // so its Image Sources still hold file paths instead of the IDs replaceImage just
                // wrote.
                saveXamlData = removeNotExistImage(xamlData);
            }

            // Visibility is stripped only from the document being saved and logged; the copy
            // passed to saveXamlChangeHandler keeps it.
            removeVisibility(xamlDataDocument);
            string xamlString = xamlDataDocument.OuterXml;
            CDtDefines.LOGGER.LogComment(1u, "Save Xaml = {0}", xamlString);

            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-8 without a byte order mark and with no XML declaration, so the stream starts
            // directly with the DOCTYPE.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;    // 字下げ
            settings.ConformanceLevel = ConformanceLevel.Document; // XMLの標準に準拠しているか
            settings.OmitXmlDeclaration = true;
            settings.CheckCharacters = true;

            // calcImageSize must come after replaceImage so it sees this call's paths. The
            // estimate scales image bytes by 1.38, above Base64's 4/3 growth, then adds the XAML
            // length and 1 MiB: 1,000,000 image bytes and 5,000 characters give 10,000 × 138 +
            // 5,000 + 1,048,576 = 2,433,576. An overflow shows as a negative sum and is clamped to
            // int.MaxValue.
            int capacity = calcImageSize() / 100 * 138 + xamlString.Length + 1 * 1024 * 1024;
            if (capacity < 0)
            {
                capacity = int.MaxValue;
            }
            returnStream = new MemoryStream(capacity);
            using (XmlWriter xmlWriter = XmlWriter.Create(returnStream, settings))
            {
                // The DOCTYPE has to come before the root element; it names elroVoAnnotationTicket
                // as the root and embeds s_documentTypeString as the internal subset.
                xmlWriter.WriteDocType(PageDrawDataElements.elroVoAnnotationTicket.ToString(), null, null, s_documentTypeString);

                xmlWriter.WriteStartElement(PageDrawDataElements.elroVoAnnotationTicket.ToString());
                xmlWriter.WriteAttributeString(PageDrawDataAttributes.PageNo.ToString(), pageNo.ToString(CultureInfo.InvariantCulture));

                // Writes the whole AnnotationAfterV200 element to the writer and returns the XAML
                // without those annotations; WriteString below escapes its markup characters.
                string oldVersionXamlString = separateAnnotationAfterV200(xamlString, xmlWriter);

                xmlWriter.WriteStartElement(PageDrawDataElements.Annotation.ToString());
                xmlWriter.WriteString(oldVersionXamlString);
                xmlWriter.WriteEndElement(); // AnnotationElement

                // FileBinary elements come last, one for each entry in m_imagePathCollection,
                // including entries recorded by earlier calls on this instance.
                insertImage(xmlWriter);

                xmlWriter.WriteEndElement(); // elroVoAnnotationTicket
                // Flushing before the writer is disposed makes every buffered byte reach
                // returnStream, whose position is left at the end of the data.
                xmlWriter.Flush();
            }

            if (hasNotExistFileImage)
            {
                // 保存用Xaml文字列が書き変わったことを通知する
                if (saveXamlChangeHandler != null)
                {
                    // The handler receives the cleaned XAML, with Sources still holding the
                    // original paths.
                    saveXamlChangeHandler(pageNo, saveXamlData);
                }

                XmlDocument saveXamlDataDocument = new XmlDocument();
                saveXamlDataDocument.LoadXml(saveXamlData);
                // If removing the bad annotations left the cleaned XAML with no children, an empty
                // stream is returned instead of the one just written.
                if (saveXamlDataDocument.DocumentElement.ChildNodes.Count == 0)
                {
                    return new MemoryStream();
                }
            }
            return returnStream;
        }

        #endregion パブリック メソッド

        #region プライベート メソッド

        /// <summary>
        /// Moves annotations whose type value is at least s_firstAnnotationTypeAfterV200 out of the
        /// XAML and into an AnnotationAfterV200 element on the writer, and returns the rest. It
        /// parses the string into its own document, so the caller's document is not changed. Each
        /// moved node gets a PreviousSibling attribute holding the Name of the sibling before it,
        /// or an empty value when it has none, which records where it stood among the remaining
        /// annotations.
        /// </summary>
        private static string separateAnnotationAfterV200(string i_xamlData, XmlWriter i_xmlWriter)
        {
            var xmlWriter = i_xmlWriter;

            xmlWriter.WriteStartElement(PageDrawDataElements.AnnotationAfterV200.ToString());

            XmlDocument xamlDocument = new XmlDocument();
            xamlDocument.LoadXml(i_xamlData);

            var previousSiblingAttribute = xamlDocument.CreateAttribute(PageDrawDataAttributes.PreviousSibling.ToString());

            // v200以降で追加された注記の種別
            var firstAnnotationTypeAfterV200 = new System.Collections.Generic.List<AnnotationTypes>();
            foreach (AnnotationTypes annotationType in Enum.GetValues(typeof(AnnotationTypes)))
            {
                // Enum comparison uses the underlying values, so which types count as newer
                // depends on the values in AnnotationTypes.
                if (s_firstAnnotationTypeAfterV200 <= annotationType)
                {
                    firstAnnotationTypeAfterV200.Add(annotationType);
                }
            }

            string xmlnsPrefix = "xmlnsPrefix";
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xamlDocument.NameTable);
            // XPath 1.0 cannot match default-namespace elements without a prefix, so the root's
            // xmlns is bound to one. FirstChild must be the root element and must carry xmlns.
            namespaceManager.AddNamespace(xmlnsPrefix, xamlDocument.FirstChild.Attributes.GetNamedItem("xmlns").Value);

            // v200以降で追加された種別の注記ノードを取得
            XmlNodeList[] nodeLists = new XmlNodeList[firstAnnotationTypeAfterV200.Count];
            int nodeListCount = 0;
            foreach (AnnotationTypes annotaionType in firstAnnotationTypeAfterV200)
            {
                // Selects direct children of the root Grid whose Tag contains the text
                // Type="name", e.g. Type="TextMemo" for TextMemo; this is a substring test on the
                // Tag string, not a parse of it.
                string xpath = string.Format(CultureInfo.CurrentCulture, "/{0}:Grid/{0}:Grid[contains(@Tag,'Type=\"{1}\"')]", xmlnsPrefix, annotaionType.ToString());
                nodeLists[nodeListCount] = xamlDocument.SelectNodes(xpath, namespaceManager);
                ++nodeListCount;
            }

            foreach (var nodeList in nodeLists)
            {
                foreach (XmlNode annotaionNode in nodeList)
                {
                    if (annotaionNode.PreviousSibling != null)
                    {
                        // The previous sibling must have a Name attribute. Nodes of types handled
                        // in earlier passes are already removed by now, so only siblings still in
                        // the document can be named.
                        previousSiblingAttribute.Value = annotaionNode.PreviousSibling.Attributes.GetNamedItem(PageDrawDataAttributes.Name.ToString()).Value;
                    }
                    else
                    {
                        previousSiblingAttribute.Value = "";
                    }
                    annotaionNode.Attributes.Append(previousSiblingAttribute);
                    annotaionNode.WriteTo(i_xmlWriter);
                }
                // Removal waits until every node of this type has been written, and then each one
                // is detached from the root.
                foreach (XmlNode annotaionNode in nodeList)
                {
                    xamlDocument.DocumentElement.RemoveChild(annotaionNode);
                }
            }
            // The element is closed even when nothing matched, so AnnotationAfterV200 is always
            // present, possibly empty.
            i_xmlWriter.WriteEndElement();

            // v200以前の注記XAMLデータ(Xamlデータから、v200以降に追加された注記のXAMLデータを除外したデータ)
            string oldVersionXamlString = xamlDocument.OuterXml;
            xamlDocument.RemoveAll();
            xamlDocument = null;

            return oldVersionXamlString;
        }

        /// <summary>
        /// Deletes Visibility from every Grid below the root. GetElementsByTagName on
        /// DocumentElement does not include the root itself, and RemoveNamedItem ignores a Grid
        /// that has no such attribute.
        /// </summary>
        private static void removeVisibility(XmlDocument xamlDataDocument)
        {
            foreach (var gridObject in xamlDataDocument.DocumentElement.GetElementsByTagName("Grid"))
            {
                XmlNode gridObj = (XmlNode)gridObject;
                gridObj.Attributes.RemoveNamedItem("Visibility");
            }
        }

        /// <summary>
        /// サイズ0のファイルまたは参照できないファイルが指定されたimage要素を、xamlから削除した文字列を得る
        /// </summary>
        /// <param name="xamlData"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static string removeNotExistImage(string xamlData)
        {
            // Works on a fresh parse of the original string and applies the same tests as
            // replaceImage: empty Source, malformed URI, missing file, and file that cannot be
            // opened for reading. It calls no handler and leaves the remaining Sources unchanged.
            XmlDocument xamlDataDocument = new XmlDocument();
            xamlDataDocument.LoadXml(xamlData);

            var removedParents = new System.Collections.Generic.List<XmlNode>();
            XmlElement root = xamlDataDocument.DocumentElement;
            XmlNodeList imageNodeList = xamlDataDocument.GetElementsByTagName(AnnotationElementNames.Image.ToString());
            if (imageNodeList.Count != 0)
            {
                foreach (XmlNode imageElement in imageNodeList)
                {
                    foreach (XmlAttribute attribute in imageElement.Attributes)
                    {
                        if (string.Equals(attribute.Name, AnnotationAttributeNames.Source.ToString()))
                        {
                            // 画像ファイルを参照する属性
                            string sourcePath = attribute.Value;
                            if (string.IsNullOrEmpty(sourcePath))
                            {
                                // The image's grandparent, the annotation directly under the root,
                                // is what gets removed, and RemoveChild later needs it to be a
                                // child of root.
                                removedParents.Add(imageElement.ParentNode.ParentNode);
                                break;
                            }
                            Uri imageSourceUri;
                            try
                            {
                                imageSourceUri = new Uri(sourcePath);
                            }
                            catch (UriFormatException)
                            {
                                removedParents.Add(imageElement.ParentNode.ParentNode);
                                break;
                            }
                            sourcePath = imageSourceUri.LocalPath;

                            FileInfo imageFileInfo = new FileInfo(sourcePath);
                            if (!imageFileInfo.Exists)
                            {
                                removedParents.Add(imageElement.ParentNode.ParentNode);
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    FileStream f = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                                    f.Close();
                                }
                                catch (Exception e)
                                {
                                    CDtDefines.LOGGER.LogErrorException(e);

                                    //  参照できないファイルを指定している見なす
                                    removedParents.Add(imageElement.ParentNode.ParentNode);
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            // Distinct stops an annotation holding several bad images from being removed twice,
            // which RemoveChild would reject for a node already detached.
            foreach (var removedParent in System.Linq.Enumerable.Distinct(removedParents))
            {
                root.RemoveChild(removedParent);
            }

            return xamlDataDocument.OuterXml;
        }

        /// <summary>注記オブジェクト変換処理</summary>
        /// <remarks>Save用Xamlで、Imgageの型に当てはいているFrameworkElement、FlowDocument
        /// で注記のFileに当たるパスを保存しておく
        /// また、保存済みのパスの場合、保存済みIDでXamlのstring上書きする
        /// </remarks>
        /// <param name="pageNo">ページ番号</param>
        /// <param name="xamlDataDocument">Xamlデータ</param>
        /// <param name="imageFileNotExistHandler">image要素のファイルが存在しない場合の通知処理</param>
        /// <returns>サイズ0のファイルまたは参照できないファイルが指定されたimage要素が存在した場合は true</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool replaceImage(XmlDocument xamlDataDocument, int pageNo, ImageFileNotExistHandler imageFileNotExistHandler)
        {
            bool hasNotExistFileImage = false;

            var removedParents = new System.Collections.Generic.List<XmlNode>();
            XmlElement root = xamlDataDocument.DocumentElement;
            // GetElementsByTagName returns a live list, so annotations are only collected during
            // the scan and removed once it has ended.
            XmlNodeList imageNodeList = xamlDataDocument.GetElementsByTagName(AnnotationElementNames.Image.ToString());
            if (imageNodeList.Count != 0)
            {
                foreach (XmlNode imageElement in imageNodeList)
                {
                    foreach (XmlAttribute attribute in imageElement.Attributes)
                    {
                        if (string.Equals(attribute.Name, AnnotationAttributeNames.Source.ToString()))
                        {
                            // 画像ファイルを参照する属性
                            string sourcePath = attribute.Value;
                            if (string.IsNullOrEmpty(sourcePath))
                            {
                                hasNotExistFileImage = true;
                                removedParents.Add(imageElement.ParentNode.ParentNode);
                                if (imageFileNotExistHandler == null)
                                {
                                    break;
                                }
                                // The handler gets null as the path when Source is empty or not a
                                // valid URI, and gets the local path when the file is missing or
                                // cannot be opened.
                                imageFileNotExistHandler(pageNo, null);
                                break;
                            }
                            Uri imageSourceUri;
                            try
                            {
                                imageSourceUri = new Uri(sourcePath);
                            }
                            catch (UriFormatException)
                            {
                                hasNotExistFileImage = true;
                                removedParents.Add(imageElement.ParentNode.ParentNode);
                                if (imageFileNotExistHandler != null)
                                {
                                    imageFileNotExistHandler(pageNo, null);
                                }
                                break;
                            }
                            sourcePath = imageSourceUri.LocalPath;

                            FileInfo imageFileInfo = new FileInfo(sourcePath);
                            if (!imageFileInfo.Exists)
                            {
                                hasNotExistFileImage = true;
                                removedParents.Add(imageElement.ParentNode.ParentNode);
                                if (imageFileNotExistHandler == null)
                                {
                                    break;
                                }
                                imageFileNotExistHandler(pageNo, sourcePath);
                                break;
                            }
                            else
                            {
                                bool isErrorOpenFile = false;
                                try
                                {
                                    // The file is opened for reading and closed at once only to
                                    // show it can be read now. A failure is logged and treated
                                    // like a missing file.
                                    FileStream f = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                                    f.Close();
                                }
                                catch (Exception e)
                                {
                                    CDtDefines.LOGGER.LogErrorException(e);
                                    isErrorOpenFile = true;

                                    //  参照できないファイルを指定している見なす
                                    hasNotExistFileImage = true;
                                    removedParents.Add(imageElement.ParentNode.ParentNode);
                                    if (imageFileNotExistHandler != null)
                                    {
                                        imageFileNotExistHandler(pageNo, sourcePath);
                                    }
                                }
                                if (isErrorOpenFile)
                                {
                                    break;
                                }
                            }

                            // Paths are matched by exact string comparison: Sources a.png, b.png,
                            // a.png in that order get Image0, Image1 and Image0, and only two
                            // FileBinary elements are written.
                            int index = m_imagePathCollection.IndexOf(sourcePath);
                            string imageElementID;
                            if (index == -1)
                            {
                                index = m_imagePathCollection.Add(sourcePath);
                                imageElementID = s_imageIDPrefix + index.ToString(CultureInfo.InvariantCulture);
                                m_imageIDCollection.Add(imageElementID);
                            }
                            else
                            {
                                imageElementID = m_imageIDCollection[index];
                            }
                            // The Source now holds the ID that matches the Name attribute of the
                            // FileBinary carrying the bytes. break leaves the attribute loop right
                            // after the value has changed.
                            attribute.Value = imageElementID;
                            break;
                        }
                    }
                }
            }
            // Bad annotations are removed from xamlDataDocument itself, so they are absent from
            // the XAML that gets written.
            foreach (var removedParent in System.Linq.Enumerable.Distinct(removedParents))
            {
                root.RemoveChild(removedParent);
            }

            return hasNotExistFileImage;
        }

        /// <summary>
        /// 画像ファイルの内容をFileBinary要素として書き込む
        /// </summary>
        /// <param name="xmlWriter">書き込み先</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        [SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        private void insertImage(XmlWriter xmlWriter)
        {
            if (m_imagePathCollection.Count == 0)
            {
                return;
            }

            // 1,048,572 bytes is a multiple of 3 (349,524 × 3), so every full chunk encodes to
            // Base64 without padding.
            int bufferSize = 1048560 + 12;
            byte[] bytes = new byte[bufferSize];

            for (int imageIndex = 0; imageIndex < m_imagePathCollection.Count; imageIndex++)
            {
                xmlWriter.WriteStartElement(PageDrawDataElements.FileBinary.ToString());
                xmlWriter.WriteAttributeString(PageDrawDataAttributes.Name.ToString(), m_imageIDCollection[imageIndex]);
                // OriginalFileName keeps only the file name part of the path, e.g. a.png for
                // C:\img\a.png, while Name links the element to the rewritten Sources.
                string originalFileName = Path.GetFileName(m_imagePathCollection[imageIndex]);
                xmlWriter.WriteAttributeString(PageDrawDataAttributes.OriginalFileName.ToString(), originalFileName);

                using (BinaryReader br = new BinaryReader(new FileStream(m_imagePathCollection[imageIndex], FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read)))
                {
                    int numberOfReadBytes = 0;
                    do
                    {
                        numberOfReadBytes = br.Read(bytes, 0, bufferSize);
                        xmlWriter.WriteBase64(bytes, 0, numberOfReadBytes);
                    } while (numberOfReadBytes == bufferSize);
                    br.Close();
                }
                xmlWriter.WriteEndElement();  // FileBinaryElement
            }
        }

        /// <summary>imageの推定メモリ容量確保計算処理</summary>
        /// <returns>推定メモリ</returns>
        private int calcImageSize()
        {
            if (m_imagePathCollection.Count == 0)
            {
                return 0;
            }

            // Sums the current on-disk lengths of all recorded paths; once the running total
            // overflows to a negative value, it is clamped to int.MaxValue and the loop stops.
            int sizeInByte = 0;
            for (int i = 0; i < m_imagePathCollection.Count; ++i)
            {
                FileInfo fi = new FileInfo(m_imagePathCollection[i]);
                if (fi != null)
                {
                    sizeInByte += (int)fi.Length;
                    if (sizeInByte < 0)
                    {
                        sizeInByte = int.MaxValue;
                        break;
                    }
                }
            }
            return sizeInByte;
        }

        #endregion プライベート メソッド
        /// <summary>
        /// Threshold used by separateAnnotationAfterV200: TextMemo and every AnnotationTypes value
        /// not less than it are written to AnnotationAfterV200.
        /// </summary>
        private static AnnotationTypes s_firstAnnotationTypeAfterV200 = AnnotationTypes.TextMemo;
    }

#pragma warning restore 1591
}
