/*
 * Writes the metadata XML that goes with an exported document: a MetaData root holding
 * TransferType, Version, DocumentID, creation and timeout dates, a DocumentPath relative to the
 * metadata file, the document name, an optional circular comment and one PropertyDescriptions
 * block per item property. Export builds this file from a CDtItem, while CopyMetaData loads an
 * existing metadata file and adapts it to one of two destinations. For the department-unified
 * input folder it removes the transfer data; for the delivery registration folder it adds or
 * refreshes it. setPropertyListData maps each property's .NET type to value text and a Type
 * element with format attributes. Both writers save indented UTF-8 to i_exportPath, replacing any
 * existing file, and GetRandomMetadataFileName supplies a base name that is free in the export
 * folder.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;
    using BrowserConvertUtility = Selnevel.elroVo.Browser.Common.CDtBrowserConvertUtility;

    /// <summary>
    /// メタデータ管理
    /// </summary>
    public static class CDtMetaDataExporter
    {
        /// <summary>
        /// バージョン情報XML格納用タグ
        /// </summary>
        private const string XML_VERSION_VALUE_1_0 = "1.0";

        /// <summary>
        /// 回覧/配信ドキュメント格納用タグのバリューを代入する
        /// </summary>
        private const string XML_TRANSFERTYPE_VALUE_CIRCULARITY = "Circularity";

        /// <summary>
        /// Xmlファイルを出力します
        /// </summary>
        /// <param name="i_sourceItem">アイテム情報</param>
        /// <param name="i_documentName">ドキュメント名</param>
        /// <param name="i_exportPath">エクスポートファイル出力先ディレクトリ</param>
        /// <param name="i_contentsPath">パス情報が格納されている変換済みドキュメントのパス</param>
        /// <param name="i_circularComment">コメント</param>
        [System.CLSCompliant(false)]
        public static void Export(CDtItem i_sourceItem, string i_documentName, string i_exportPath, string i_contentsPath, string i_circularComment)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMetaDataExporter." + CIwLogger.GetMethodName("Export"), "Export={0} Contents={1}", i_exportPath, i_contentsPath);

                // A null item throws ArgumentException without writing a file; the finally block
                // still logs the end of the call.
                if (i_sourceItem != null)
                {
                    XmlDocument doc = new XmlDocument();
                    // Children are appended in a fixed order: TransferType, Version, DocumentID,
                    // CreatedDate, TimeOutDate, DocumentPath, Convert, DocumentName, an optional
                    // CircularComment, then the property blocks. CopyMetaData relies on Version
                    // and DocumentName to place the nodes it inserts.
                    XmlNode root = doc.CreateElement("MetaData");
                    doc.AppendChild(root);

                    XmlNode transferTypeNode = doc.CreateElement("TransferType");
                    transferTypeNode.InnerText = XML_TRANSFERTYPE_VALUE_CIRCULARITY;
                    root.AppendChild(transferTypeNode);

                    XmlNode versionNode = doc.CreateElement("Version");
                    versionNode.InnerText = XML_VERSION_VALUE_1_0;
                    root.AppendChild(versionNode);

                    // ドキュメントID
                    XmlNode documentIDNode = doc.CreateElement("DocumentID");
                    documentIDNode.InnerText = string.Empty;

                    // Guidを生成
                    Guid guid = Guid.NewGuid();
                    // A new GUID is made on every call, so exporting the same item twice gives two
                    // different DocumentID values, in the default 36-character hyphenated form.
                    documentIDNode.InnerText = guid.ToString();
                    root.AppendChild(documentIDNode);

                    // 作成日
                    XmlNode documentCreateDateNode = doc.CreateElement("CreatedDate");
                    DateTime date = DateTime.UtcNow;
                    // The round-trip "o" format of a UTC time gives ISO 8601 text with seven
                    // fractional-second digits and a trailing Z.
                    documentCreateDateNode.InnerText = date.ToString("o", CultureInfo.InvariantCulture);
                    root.AppendChild(documentCreateDateNode);

                    // タイムアウト日
                    XmlElement documentTimeOutDateNode = doc.CreateElement("TimeOutDate");
                    // The timeout date is the creation time plus CDtMetaDataUtility.TimeOutDays.
                    // It is written through ConvertItemPropertyValueToString and not with "o", so
                    // its text format can differ from CreatedDate.
                    DateTime timeOutDate = date.AddDays(CDtMetaDataUtility.TimeOutDays).ToUniversalTime();
                    documentTimeOutDateNode.InnerText = CDtMetaDataInfo.ConvertItemPropertyValueToString(timeOutDate);
                    root.AppendChild(documentTimeOutDateNode);

                    XmlNode documentPathNode = doc.CreateElement("DocumentPath");

                    // 絶対パスと相対パスを作成
                    Uri baseUri = new Uri(i_exportPath);
                    Uri absoluteUri = new Uri(i_contentsPath);

                    // exportPath(y:\test1)を基準フォルダとしutility.CONTENTSFILENAME(y:\test1\macro.iwc)の相対パスがRelativeUri(macro.iwc)に代入される
                    string relativeUri = baseUri.MakeRelativeUri(absoluteUri).ToString();
                    // Unescaping turns percent escapes such as "%20" back into the original
                    // characters, so the stored path is readable text and not URI-encoded.
                    documentPathNode.InnerText = Uri.UnescapeDataString(relativeUri);
                    root.AppendChild(documentPathNode);

                    // 変換方法
                    XmlElement documentConvertNode = doc.CreateElement("Convert");
                    // Export always records "original" as the conversion method.
                    documentConvertNode.InnerText = "original";
                    root.AppendChild(documentConvertNode);

                    XmlNode documentNameNode = doc.CreateElement("DocumentName");
                    // When no document name is given, the item's FileLeafName is used instead.
                    if (string.IsNullOrEmpty(i_documentName))
                    {
                        documentNameNode.InnerText = i_sourceItem.FileLeafName;
                    }
                    else
                    {
                        documentNameNode.InnerText = i_documentName;
                    }

                    root.AppendChild(documentNameNode);

                    // A null comment omits the element; an empty string still writes an empty
                    // CircularComment element.
                    if (i_circularComment != null)
                    {
                        XmlNode documentCircularCommentNode = doc.CreateElement("CircularComment");
                        documentCircularCommentNode.InnerText = i_circularComment;
                        root.AppendChild(documentCircularCommentNode);
                    }

                    // Property blocks come after all of the fixed elements.
                    setPropertyListData(doc, root, i_sourceItem.ExtendProperties);

                    CDtDefines.Logger.LogComment(15, "SaveFile:{0} at {1}", i_exportPath, "CDtMetaDataExporter." + CIwLogger.GetMethodName("Export"));
                    // The file is created at i_exportPath, or replaced if it exists, and the
                    // writer is disposed even when Save throws.
                    using (XmlTextWriter writer = new XmlTextWriter(i_exportPath, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        doc.Save(writer);
                    }
                }
                else
                {
                    throw new ArgumentException("CDtMetaDataExporter : i_sourceItem is null.");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMetaDataExporter." + CIwLogger.GetMethodName("Export"), null);
            }
        }

        /// <summary>
        /// Xml ファイルをコピーし、掲載フォルダへ出力。
        /// </summary>
        /// <param name="i_srcMetaDataPath">元になるメタデータへのパス</param>
        /// <param name="i_exportPath">エクスポートファイル出力先ディレクトリ</param>
        /// <param name="i_contentsPath">パス情報が格納されている変換済みドキュメントのパス</param>
        /// <param name="i_circularComment">コメント</param>
        /// <param name="i_isDeptUniFlow">掲載位置情報ファイルの出力場所が部統一入力フォルダならtrue、配信登録フォルダならfalse</param>
        /// <remarks>アップロードファイルと同じドキュメントの時だけ作成する</remarks>
        public static void CopyMetaData(string i_srcMetaDataPath, string i_exportPath, string i_contentsPath, string i_circularComment, bool i_isDeptUniFlow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMetaDataExporter." + CIwLogger.GetMethodName("CopyMetaData"), "Export={0} Contents={1}", i_exportPath, i_contentsPath);

                // A null or empty source path writes nothing and raises no error.
                if (!string.IsNullOrEmpty(i_srcMetaDataPath))
                {
                    XmlDocument doc = new XmlDocument();
                    CDtXmlFileAccess.Load(ref doc, i_srcMetaDataPath, false);

                    XmlElement root = doc.DocumentElement;

                    if (i_isDeptUniFlow)
                    {
                        // 部統一入力フォルダにコピーする場合はトランスファ関連の情報はいらないからメタから削除する
                        XmlNodeList nodeList = root.SelectNodes("TransferType");
                        // TransferType is removed only when exactly one is present; if there are
                        // none or several, they are left as they are.
                        if (nodeList.Count == 1)
                        {
                            XmlNode node = nodeList.Item(0);
                            root.RemoveChild(node);
                        }

                        // CircularComment follows the same exactly-one rule, while DocumentPath,
                        // CreatedDate and every other element are copied unchanged in this branch.
                        nodeList = root.SelectNodes("CircularComment");
                        if (nodeList.Count == 1)
                        {
                            XmlNode node = nodeList.Item(0);
                            root.RemoveChild(node);
                        }
                    }
                    else
                    {
                        // 配信登録フォルダの場合はトランスファ関連の情報が必須なメタなので、足りない場合は追加する
                        XmlNodeList nodeList = root.SelectNodes("TransferType");
                        // A missing TransferType is inserted before Version to match Export's
                        // order; if there is no Version, InsertBefore with a null reference
                        // appends it at the end.
                        if (nodeList.Count == 0)
                        {
                            XmlNode transferTypeNode = doc.CreateElement("TransferType");
                            transferTypeNode.InnerText = XML_TRANSFERTYPE_VALUE_CIRCULARITY;
                            root.InsertBefore(transferTypeNode, root.SelectSingleNode("Version"));
                        }

                        // The source must contain a DocumentPath element, because its text is
                        // overwritten below without a null check.
                        XmlNode documentPathNode = root.SelectSingleNode("DocumentPath");

                        // 絶対パスと相対パスを作成
                        Uri baseUri = new Uri(i_exportPath);
                        Uri absoluteUri = new Uri(i_contentsPath);

                        // exportPath(y:\test1)を基準フォルダとしutility.CONTENTSFILENAME(y:\test1\macro.iwc)の相対パスがRelativeUri(macro.iwc)に代入される
                        string relativeUri = baseUri.MakeRelativeUri(absoluteUri).ToString();
                        // The path is recomputed against the new export file in the same way as in
                        // Export, so it stays relative to where the copy is written.
                        documentPathNode.InnerText = Uri.UnescapeDataString(relativeUri);

                        // コメントがnullの場合はメタデータのコメントを変更しない
                        if (i_circularComment != null)
                        {
                            // 回覧によるドキュメント登録（新規）
                            XmlNode documentCircularCommentNode = doc.CreateElement("CircularComment");
                            documentCircularCommentNode.InnerText = i_circularComment;

                            // With no existing comment the new node goes after DocumentName, and a
                            // null reference there puts it first. With one comment it replaces
                            // that one; with two or more, none is changed and the new node is
                            // discarded.
                            nodeList = root.SelectNodes("CircularComment");
                            if (nodeList.Count == 0)
                            {
                                root.InsertAfter(documentCircularCommentNode, root.SelectSingleNode("DocumentName"));
                            }
                            else if (nodeList.Count == 1)
                            {
                                root.ReplaceChild(documentCircularCommentNode, root.SelectSingleNode("CircularComment"));
                            }
                        }

                        // 作成日(Create Dateプロパティ)に記入する日時を、現在の時刻に置き換える
                        nodeList = root.SelectNodes("CreatedDate");
                        // Only CreatedDate is refreshed, and only when exactly one exists;
                        // DocumentID and TimeOutDate keep the values from the source file.
                        if (nodeList.Count == 1)
                        {
                            nodeList.Item(0).InnerText = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
                        }
                    }

                    CDtDefines.Logger.LogComment(15, "SaveFile:{0} at {1}", i_exportPath, "CDtMetaDataExporter." + CIwLogger.GetMethodName("CopyMetaData"));
                    // The adapted document is saved to i_exportPath with the same writer settings
                    // as Export.
                    using (XmlTextWriter writer = new XmlTextWriter(i_exportPath, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        doc.Save(writer);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMetaDataExporter." + CIwLogger.GetMethodName("CopyMetaData"), null);
            }
        }

        /// <summary>
        /// ランダムファイル名を取得
        /// </summary>
        /// <param name="i_exportFolderPath">ExportFolder </param>
        /// <returns>加工ドキュメント名</returns>
        public static string GetRandomMetadataFileName(string i_exportFolderPath)
        {
            // 発行予定のファイル名とフォルダ名と重複がないか確認し、重複が無ければ払い出しの候補とする
            // 重複している場合はランダムファイル名を再度払い出し
            // 運用上、同一フォルダ内でランダムファイル名が重複することは考えづらいので実質ループしない。
            // また、前提として、フォルダ名、ファイル名込み512バイト以下になっていること
            string metadataFileName = string.Empty;
            string metadataFilePath;
            string targetPath;
            do
            {
                // GetRandomFileName yields an 8.3-style name of random lowercase letters and
                // digits; removing the dot leaves 11 characters.
                metadataFileName = Path.GetRandomFileName().Replace(".", string.Empty);

                // A candidate is accepted only if neither "<name>.iwc" nor a folder "<name>"
                // already exists in the export folder, so the name can be used for both.
                metadataFilePath = i_exportFolderPath + Path.DirectorySeparatorChar + metadataFileName + ".iwc";
                targetPath = i_exportFolderPath + Path.DirectorySeparatorChar + metadataFileName;
            }
            while (File.Exists(metadataFilePath) || Directory.Exists(targetPath));

            // The returned name has neither the extension nor a folder path.
            return metadataFileName;
        }

        /// <summary>
        /// 各プロパティごとにメタフォーマットに準じて値を設定する
        /// </summary>
        /// <param name="i_document">documents</param>
        /// <param name="i_rootNode">root node</param>
        /// <param name="i_properties">property list</param>
        private static void setPropertyListData(IXPathNavigable i_document, IXPathNavigable i_rootNode, IList<CDtItemProperty> i_properties)
        {
            // If the casts fail, or the property list is null, nothing is added to the document.
            XmlDocument doc = i_document as XmlDocument;
            XmlNode root = i_rootNode as XmlNode;

            if (doc != null && root != null && i_properties != null)
            {
                foreach (CDtItemProperty property in i_properties)
                {
                    // Each property gets its own PropertyDescriptions element holding Name, Value,
                    // Type, DisplayName, Visible, Editable and Required, in that order.
                    XmlNode propertyDescriptionsNode = doc.CreateElement("PropertyDescriptions");
                    root.AppendChild(propertyDescriptionsNode);

                    XmlNode propertyNameNode = doc.CreateElement("Name");
                    propertyNameNode.InnerText = property.Item;
                    propertyDescriptionsNode.AppendChild(propertyNameNode);

                    XmlElement propertyvalueNode = doc.CreateElement("Value");
                    // A DateTime value is parsed from its ToString text and written in the
                    // round-trip "o" format. A DateTime property with a null value falls through
                    // to the last else branch and gets an empty Value.
                    if (property.Value != null && property.Format == typeof(DateTime))
                    {
                        DateTime dt;
                        try
                        {
                            dt = BrowserConvertUtility.ParseToDateTime(property.Value.ToString());
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // プロパティによりにはロケールが世紀なしの、値になるので、その場合は"ParseToString"から返ってくる値で再挑戦する
                            dt = BrowserConvertUtility.ParseToDateTime(BrowserConvertUtility.ParseToString(property.Value));
                        }

                        // 文字列に変換する
                        propertyvalueNode.InnerText = dt.ToString("o", CultureInfo.InvariantCulture);
                    }
                    else if (property.Format == typeof(bool))
                    {
                        // propety.Format = typeof(bool)だった場合はrequired, editable, visibleフラグ
                        propertyvalueNode.InnerText = property.Value != null ? property.Value.ToString().ToLower(CultureInfo.InvariantCulture) : null;
                    }
                    else if (property.Format == typeof(CDtItemExtensionProperty))
                    {
                        CDtItemExtensionProperty extensionProperty = property.Value as CDtItemExtensionProperty;

                        // A null value, or an extension type other than decimal or choice, leaves
                        // Value empty.
                        if (extensionProperty == null)
                        {
                            // 値なし
                        }
                        else if (DtExtensionPropertyType.CCabDecimal.Equals(extensionProperty.PropertyType))
                        {
                            string decimalValue = extensionProperty.Value as string;

                            if (!string.IsNullOrEmpty(decimalValue))
                            {
                                // Xml保存時はInvariantCultureで小数点文字を固定した形で値を保存する。IjPlugin側ではCultureInfo.CurrentCultureで保存する前提であるため変換している。
                                double value = Convert.ToDouble(decimalValue, CultureInfo.InvariantCulture);
                                propertyvalueNode.InnerText = value.ToString(CultureInfo.CurrentCulture);
                            }
                        }
                        else if (DtExtensionPropertyType.CCabChoice.Equals(extensionProperty.PropertyType))
                        {
                            // A choice value is written through its plain ToString text.
                            propertyvalueNode.InnerText = extensionProperty.Value != null ? extensionProperty.Value.ToString() : null;
                        }
                    }
                    else if (property.Format == typeof(Color))
                    {
                        if (property.Value != null)
                        {
                            // プロパティの値がnull以外（空文字を含む）の場合
                            Color color = (Color)property.Value;
                            // Colours are written as #AARRGGBB hex; opaque red (A=255, R=255, G=0,
                            // B=0) becomes "#FFFF0000".
                            propertyvalueNode.InnerText = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
                        }
                        else
                        {
                            // プロパティの値がnull（未指定）の場合には、プロパティノードに属性なしのテキストノードを出力する
                            propertyvalueNode.InnerText = null;
                        }
                    }
                    else
                    {
                        // All other types use the parameterless ToString, so numbers follow the
                        // current culture's formatting.
                        propertyvalueNode.InnerText = property.Value != null ? property.Value.ToString() : null;
                    }

                    propertyDescriptionsNode.AppendChild(propertyvalueNode);

                    // The Type text is a full .NET type name such as "System.String": Color maps
                    // to string, long and int map to System.Double, and any other type writes its
                    // own name.
                    XmlElement propertyTypeNode = doc.CreateElement("Type");
                    if (property.Format == typeof(Color))
                    {
                        // typeof(Color)は有効なことに注意する
                        propertyTypeNode.InnerText = typeof(string).ToString();
                    }
                    else if (property.Format == typeof(long))
                    {
                        // メタフォーマットにはlong型表現がないので、double型に写像する。整数扱い。
                        propertyTypeNode.InnerText = typeof(double).ToString();
                    }
                    else if (property.Format == typeof(int))
                    {
                        // メタフォーマットにはint型表現がないので、double型に写像する。整数扱い。
                        propertyTypeNode.InnerText = typeof(double).ToString();
                    }
                    else if (property.Format == typeof(decimal))
                    {
                        // デシマルの場合には、精度の情報はDecimalCountの属性に記録する
                        propertyTypeNode.InnerText = typeof(decimal).ToString();
                    }
                    else
                    {
                        // Extension properties first get their own type name here, which is
                        // replaced below for the decimal and choice kinds.
                        propertyTypeNode.InnerText = property.Format.ToString();
                    }

                    if (property.Format == typeof(string))
                    {
                        bool multiple = false;
                        // Strings are marked Multiple="true" only for the Note and Annotation text
                        // types.
                        if (property.TextType.Equals(DtTextType.Note) || property.TextType.Equals(DtTextType.Annotation))
                        {
                            multiple = true;
                        }

                        propertyTypeNode.SetAttribute("Multiple", multiple.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                    }
                    else if (property.Format == typeof(DateTime))
                    {
                        // Dateは日付(Date)も時刻(Date)も表現できるので、Typeのプロパティに違いがない。ColumnFormatのDateOnly属性で
                        // 日付か、日付時刻化を判定せねばならない。落とし所をここに帰着したので記録する属性は、例外的な存在。
                        propertyTypeNode.SetAttribute("DateOnly", property.DateOnly.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                    }
                    else if (property.Format == typeof(CDtItemExtensionProperty))
                    {
                        CDtItemExtensionProperty extensionProperty = property.Value as CDtItemExtensionProperty;

                        if (extensionProperty != null)
                        {
                            if (DtExtensionPropertyType.CCabDecimal.Equals(extensionProperty.PropertyType))
                            {
                                // A decimal extension is typed as System.Double, and a choice
                                // extension as System.String with Multiple="false"; a null or
                                // other extension keeps the extension type name.
                                propertyTypeNode.InnerText = typeof(double).ToString();
                            }
                            else if (DtExtensionPropertyType.CCabChoice.Equals(extensionProperty.PropertyType))
                            {
                                propertyTypeNode.InnerText = typeof(string).ToString();

                                bool multiple = false;
                                propertyTypeNode.SetAttribute("Multiple", multiple.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    else if (property.Format == typeof(Color))
                    {
                        // typeof(Color) is valid.
                        propertyTypeNode.SetAttribute("Multiple", false.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                    }
                    else if (property.Format == typeof(decimal))
                    {
                        // typeがdecimalで登録するのは帳票プロパティだけなので、Typeからデシマルな数であることを示す属性を記録しておく
                        propertyTypeNode.SetAttribute("MaxLength", property.MaxLength.ToString(CultureInfo.InvariantCulture));
                        // MaxLength and DecimalCount use the invariant culture, while MaxValue and
                        // MinValue use their parameterless ToString.
                        propertyTypeNode.SetAttribute("DecimalCount", property.DecimalCount.ToString(CultureInfo.InvariantCulture));
                        propertyTypeNode.SetAttribute("MaxValue", property.MaxValue.ToString());
                        propertyTypeNode.SetAttribute("MinValue", property.MinValue.ToString());
                    }

                    propertyDescriptionsNode.AppendChild(propertyTypeNode);

                    // DisplayName is copied as given, and the three flags that follow are written
                    // as lower-case "true" or "false".
                    XmlNode displayNameNode = doc.CreateElement("DisplayName");
                    displayNameNode.InnerText = property.DisplayName;
                    propertyDescriptionsNode.AppendChild(displayNameNode);

                    XmlNode visblesNode = doc.CreateElement("Visible");
                    visblesNode.InnerText = property.IsVisible.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                    propertyDescriptionsNode.AppendChild(visblesNode);

                    XmlNode editableNode = doc.CreateElement("Editable");
                    editableNode.InnerText = property.IsUserEditable.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                    propertyDescriptionsNode.AppendChild(editableNode);

                    XmlNode requiredNode = doc.CreateElement("Required");
                    requiredNode.InnerText = property.IsRequired.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                    propertyDescriptionsNode.AppendChild(requiredNode);
                }
            }
        }
    }
}
