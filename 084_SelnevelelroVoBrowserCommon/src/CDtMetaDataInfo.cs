/*
 * Turns a metadata XML document into a dictionary that maps each child element of the root to a
 * CDtItemProperty, gives typed access to the standard fields, and writes edits back into the same
 * XmlDocument. createInstance is the entry point. It converts each element through getElementName,
 * CreateItemProperty and setXmlElementToItemProperty, adds TransferType and CircularComment
 * entries with no backing element when the file lacks them, and marks some description items
 * editable for circulation. It then hands the dictionary to the private constructor, which sorts
 * entries into per-field references and a description list. Setters and UpdatePropertyDescription
 * rewrite the element's text first and update the in-memory Value second. The static converters
 * give a string/value round trip, reporting bad text as FormatException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 階層構造の納品物の詳細情報を管理するためのクラスです。
    /// </summary>
    public class CDtMetaDataInfo
    {
        #region クラス メンバ変数

        // ロックオブジェクト
        private object m_lockObject;

        // メタデータファイルのパス
        private string m_metaDataFilePath;

        // XML文書
        private XmlDocument m_xmlDocument;

        // キーがCDtItemPropertyで、値がXMLのメタデータ要素の辞書
        private Dictionary<CDtItemProperty, XmlElement> m_metaDataDictionary;

        // 転送種別の纏まりItemProperty情報
        private CDtItemProperty m_transferType;

        // バージョンの纏まりItemProperty情報
        private CDtItemProperty m_version;

        // 文書IDの纏まりItemProperty情報
        private CDtItemProperty m_documentId;

        // 配信日時の纏まりItemProperty情報
        private CDtItemProperty m_createdDate;

        // 有効期限の纏まりItemProperty情報
        private CDtItemProperty m_timeOutDate;

        // 文書パスの纏まりItemProperty情報
        private CDtItemProperty m_documentPath;

        // 画像変換指示の纏まりItemProperty情報
        private CDtItemProperty m_convert;

        // 文書名の纏まりItemProperty情報
        private CDtItemProperty m_documentName;

        // 回覧指示文の纏まりItemProperty情報
        private CDtItemProperty m_circularComment;

        // 索引情報項目の表示指示情報の纏まりItemProperty情報
        private IList<CDtItemProperty> m_propertyDescriptions;

        #endregion クラス メンバ変数

        #region クラス プロパティ

        /// <summary>
        /// メタデータファイルのパスを取得します。
        /// </summary>
        public string MetaDataFilePath
        {
            // Returns the path given to createInstance as it was passed; no code in this class
            // opens, reads or writes that path.
            get
            {
                return m_metaDataFilePath;
            }
        }

        /// <summary>
        /// メタデータの全項目の情報を取得します。
        /// </summary>
        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> AllItemPropertyList
        {
            get
            {
                // The snapshot is built under m_lockObject, so concurrent calls to this getter and
                // PropertyDescriptions each produce their copy in one pass.
                lock (m_lockObject)
                {
                    Collection<CDtItemProperty> list = new Collection<CDtItemProperty>();
                    // Enumerates every entry, including the default TransferType and
                    // CircularComment entries that createInstance adds with no XML element, and
                    // both basic and extension items, in the dictionary's enumeration order.
                    foreach (CDtItemProperty originalItemProperty in m_metaDataDictionary.Keys)
                    {
                        // クローンを作り、コピー
                        CDtItemProperty clonedItemProperty = originalItemProperty.CloneExceptValue();
                        // CloneExceptValue leaves Value unset, so the original's Value is assigned
                        // here to complete the copy; for a reference-type Value the copy and the
                        // stored item share the same object.
                        clonedItemProperty.Value = originalItemProperty.Value;
                        list.Add(clonedItemProperty);
                    }
                    // Unlike PropertyDescriptions, this list is returned as a plain Collection, so
                    // callers can add or remove entries in their copy without touching the stored
                    // dictionary.
                    return list;
                }
            }
        }

        /// <summary>
        /// 転送種別を取得します。
        /// </summary>
        public DtTransferType TransferType
        {
            get
            {
                // For instances built by createInstance this branch is not taken, because
                // createInstance adds a UniFlow TransferType entry whenever the file has none.
                if (null == m_transferType)
                {
                    return DtTransferType.None;
                }
                // Value holds a boxed DtTransferType, produced by ToTransferType when read from
                // XML or set directly to UniFlow for the default entry.
                return (DtTransferType)m_transferType.Value;
            }
        }

        /// <summary>
        /// バージョンを取得します。
        /// </summary>
        public string Version
        {
            get
            {
                if (null == m_version)
                {
                    return null;
                }
                // The as-cast returns null both when the element is absent and when Value is not a
                // string.
                return m_version.Value as string;
            }
        }

        /// <summary>
        /// 文書IDを取得します。
        /// </summary>
        public Guid DocumentId
        {
            get
            {
                if (null == m_documentId)
                {
                    return Guid.Empty;
                }
                // Value is the Guid that ToGuid parsed from the DocumentID element text.
                return (Guid)m_documentId.Value;
            }
        }

        /// <summary>
        /// 配信日時を取得します。
        /// </summary>
        public DateTime CreatedDate
        {
            get
            {
                if (null == m_createdDate)
                {
                    return DateTime.MinValue;
                }
                // The stored DateTime comes from ToDateTime, which converts to UTC, so the result
                // has Kind Utc; DateTime.MinValue marks a file without a CreatedDate element.
                return (DateTime)m_createdDate.Value;
            }
        }

        /// <summary>
        /// 有効期限日時を取得します。
        /// </summary>
        public DateTime TimeOutDate
        {
            get
            {
                if (null == m_timeOutDate)
                {
                    return DateTime.MinValue;
                }
                // Same rules as CreatedDate: a UTC value from ToDateTime, or DateTime.MinValue
                // when the TimeOutDate element is absent.
                return (DateTime)m_timeOutDate.Value;
            }
        }

        /// <summary>
        /// 文書パスを取得・設定します。
        /// </summary>
        public string DocumentPath
        {
            get
            {
                if (null == m_documentPath)
                {
                    return null;
                }
                return m_documentPath.Value as string;
            }
            // Writes the string as the DocumentPath element's text, then stores it as Value; null
            // removes the element's first child so the element becomes empty.
            set
            {
                // BasicItemProperty更新
                updateBasicItemProperty(m_documentPath, value);
            }
        }

        /// <summary>
        /// 画像変換指示を取得・設定します。
        /// </summary>
        public DtConvertType Convert
        {
            // The stored value is the DtConvertType name that setXmlElementToItemProperty derives
            // from the element text and its first attribute.
            get
            {
                if (null == m_convert)
                {
                    return DtConvertType.None;
                }
                return (DtConvertType)m_convert.Value;
            }

            // Original, PdfPre and PdfPost are written as "original", "pdf" with Type="pre", and
            // "pdf" with Type="post"; on a later load, an element emptied by None reads back as
            // Original.
            set
            {
                // originalの場合はメタデータから削除
                if (DtConvertType.None.Equals(value))
                {
                    // None is passed as null, so updateBasicItemProperty empties the element text
                    // and stores null as Value.
                    updateBasicItemProperty(m_convert, null);
                }
                else
                {
                    // BasicItemProperty更新
                    updateBasicItemProperty(m_convert, value);
                }
            }
        }

        /// <summary>
        /// 文書名を取得・設定します。
        /// </summary>
        public string DocumentName
        {
            get
            {
                if (null == m_documentName)
                {
                    return null;
                }
                return m_documentName.Value as string;
            }
            // Same write path as DocumentPath: the XML text is updated first, then Value.
            set
            {
                // BasicItemProperty更新
                updateBasicItemProperty(m_documentName, value);
            }
        }

        /// <summary>
        /// 回覧指示文を取得・設定します。
        /// </summary>
        public string CircularComment
        {
            get
            {
                if (null == m_circularComment)
                {
                    return null;
                }
                return m_circularComment.Value as string;
            }
            // When the file had no CircularComment element, createInstance's default entry has no
            // XML element, so updateBasicItemProperty only logs a caution and sets Value; the
            // document stays unchanged.
            set
            {
                // BasicItemProperty更新
                updateBasicItemProperty(m_circularComment, value);
            }
        }

        /// <summary>
        /// 索引情報項目表示指示情報を取得します。
        /// </summary>
        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> PropertyDescriptions
        {
            get
            {
                // Only extension entries, which are the PropertyDescriptions elements, are copied
                // here; the clones are wrapped read-only, so the list can't be resized, but each
                // clone's fields can still be set.
                lock (m_lockObject)
                {
                    Collection<CDtItemProperty> list = new Collection<CDtItemProperty>();
                    foreach (CDtItemProperty originalItemProperty in m_propertyDescriptions)
                    {
                        // クローンを作り、コピー
                        CDtItemProperty clonedItemProperty = originalItemProperty.CloneExceptValue();
                        clonedItemProperty.Value = originalItemProperty.Value;
                        list.Add(clonedItemProperty);
                    }
                    // 読み取り専用として返す
                    return new ReadOnlyCollection<CDtItemProperty>(list);
                }
            }
        }

        /// <summary>
        /// XMLのドキュメントを取得します。
        /// </summary>
        internal IXPathNavigable XmlDocument
        {
            // This is the same XmlDocument instance that the setters and UpdatePropertyDescription
            // edit, so a caller that saves it gets all edits made so far.
            get
            {
                return m_xmlDocument;
            }
        }
        #endregion クラス プロパティ

        #region コンストラクタ

        /// <summary>
        /// CDtMetaDataInfoクラスの新しいインスタンスを初期化します。
        /// このコンストラクタはprivateです。
        /// </summary>
        /// <param name="i_metaDataFilePath">メタデータファイルのパス</param>
        /// <param name="i_pathNavigable">XPath表示対象のノード</param>
        /// <param name="i_metaDataDictionary">ItemPropertyインスタンスとそれに対応するXMLのメタデータ要素の辞書</param>
        private CDtMetaDataInfo(string i_metaDataFilePath,
            IXPathNavigable i_pathNavigable,
            Dictionary<CDtItemProperty, System.Xml.XmlElement> i_metaDataDictionary)
        {
            // The lock object is created before anything else so the list getters always have
            // something to lock on.
            m_lockObject = new object();
            m_metaDataFilePath = i_metaDataFilePath;
            // The as-cast leaves m_xmlDocument null if the navigable is not an XmlDocument;
            // createInstance always passes one, and the write paths need it to create text nodes
            // and attributes.
            m_xmlDocument = i_pathNavigable as XmlDocument;
            m_metaDataDictionary = i_metaDataDictionary;

            // 初期化およびメタ情報格納用インスタンス
            m_propertyDescriptions = new List<CDtItemProperty>();

            // Each basic entry is bound to one field by its Item name; if two basic entries share
            // a name, the one enumerated last ends up in the field.
            foreach (CDtItemProperty itemProperty in m_metaDataDictionary.Keys)
            {
                // Entries of any type other than basic or extension are skipped and stay reachable
                // only through AllItemPropertyList.
                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO))
                {
                    if ("TransferType".Equals(itemProperty.Item))
                    {
                        m_transferType = itemProperty;
                    }
                    else if ("Version".Equals(itemProperty.Item))
                    {
                        m_version = itemProperty;
                    }
                    else if ("DocumentID".Equals(itemProperty.Item))
                    {
                        m_documentId = itemProperty;
                    }
                    else if ("CreatedDate".Equals(itemProperty.Item))
                    {
                        m_createdDate = itemProperty;
                    }
                    else if ("TimeOutDate".Equals(itemProperty.Item))
                    {
                        m_timeOutDate = itemProperty;
                    }
                    else if ("DocumentPath".Equals(itemProperty.Item))
                    {
                        m_documentPath = itemProperty;
                    }
                    else if ("Convert".Equals(itemProperty.Item))
                    {
                        m_convert = itemProperty;
                    }
                    else if ("DocumentName".Equals(itemProperty.Item))
                    {
                        m_documentName = itemProperty;
                    }
                    else if ("CircularComment".Equals(itemProperty.Item))
                    {
                        m_circularComment = itemProperty;
                    }
                    else
                    {
                        // ここには来ない
                        throw new ArgumentException("The key is not supported. Key=" + itemProperty.Item);
                    }
                }
                else if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO))
                {
                    // Extension entries come from PropertyDescriptions elements, so this list
                    // includes items such as the HasAnnotation, HasMemo and TotalPages
                    // descriptions found in createInstance.
                    m_propertyDescriptions.Add(itemProperty);
                }
            }
        }
        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// メタ情報の表示をする時にしか使わないので用途外に使わないように気をつけること。
        /// </summary>
        /// <param name="i_metaDataFilePath">メタデータファイルのパス</param>
        /// <param name="i_xmlDocument">XMLのドキュメント</param>
        /// <returns>CDtMetaDataInfoクラスの新しいインスタンス。</returns>
        internal static CDtMetaDataInfo createInstance(string i_metaDataFilePath, XmlDocument i_xmlDocument)
        {
            // The try/finally makes the end-of-function log entry appear even when parsing throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMetaDataInfo." + CIwLogger.GetMethodName(), null, null);

                // メタ情報格納用インスタンス
                Dictionary<CDtItemProperty, XmlElement> metaDataDictionary = new Dictionary<CDtItemProperty, XmlElement>();

                // Metadata.xmlファイル内の子要素を順に読みと、CDtItemPropertyインスタンスとXmlNavigableインスタンスを構築します。

                foreach (XmlElement element in i_xmlDocument.DocumentElement)
                {
                    // XmlElementをItemPropertyに変換
                    CDtItemProperty itemProperty = convertXmlElementToItemProperty(element);
                    // The loop casts every child node of the root to XmlElement, and
                    // getElementName throws FormatException for an unknown element name, so one
                    // unexpected child stops the whole load; Add also throws if an equal key is
                    // already present.
                    metaDataDictionary.Add(itemProperty, element);
                }

                // These five slots collect the entries that control defaults and editability; each
                // stays null until the scan below finds a match.
                CDtItemProperty itemTransferType = null;
                CDtItemProperty itemCircularComment = null;
                CDtItemProperty itemHasAnnotation = null;
                CDtItemProperty itemHasMemo = null;
                CDtItemProperty itemTotalPageNumber = null;

                // The scan matches basic items by fixed name and extension items by the Name text
                // of their PropertyDescriptions element.
                foreach (CDtItemProperty itemProperty in metaDataDictionary.Keys)
                {
                    if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO) &&
                        "TransferType".Equals(itemProperty.Item))
                    {
                        itemTransferType = itemProperty;
                    }
                    if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO) &&
                        "CircularComment".Equals(itemProperty.Item))
                    {
                        itemCircularComment = itemProperty;
                    }

                    // For extension entries, Item was replaced by the Name child's text, so this
                    // matches an element such as one whose Name is Selnevel.elroVo.HasAnnotation.
                    if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO) &&
                        "Selnevel.elroVo.HasAnnotation".Equals(itemProperty.Item))
                    {
                        itemHasAnnotation = itemProperty;
                    }
                    else if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO) &&
                        "Selnevel.elroVo.HasMemo".Equals(itemProperty.Item))
                    {
                        itemHasMemo = itemProperty;
                    }
                    else if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO) &&
                        "Selnevel.elroVo.TotalPages".Equals(itemProperty.Item))
                    {
                        itemTotalPageNumber = itemProperty;
                    }

                    // The scan stops early once all five slots are filled; otherwise it runs to
                    // the end, leaving absent items null.
                    if (null != itemTransferType && null != itemCircularComment && null != itemHasAnnotation && null != itemHasMemo && null != itemTotalPageNumber)
                    {
                        break;
                    }
                }

                // With no TransferType element, a UniFlow entry is added with a null XmlElement,
                // so TransferType never reads None and the Circularity checks below always have a
                // value to test.
                if (null == itemTransferType)
                {
                    itemTransferType = CreateItemProperty("TransferType");
                    itemTransferType.Value = DtTransferType.UniFlow;
                    // A null element value marks the entry as existing only in memory;
                    // updateBasicItemProperty and UpdatePropertyDescription detect this and skip
                    // the XML.
                    metaDataDictionary.Add(itemTransferType, null);
                }

                // 3世代の配布物は回覧指示文が何もない。
                if (null == itemCircularComment)
                {
                    // The default CircularComment entry gets no Value, so the CircularComment
                    // getter returns null for such files.
                    itemCircularComment = CreateItemProperty("CircularComment");
                    metaDataDictionary.Add(itemCircularComment, null);
                }

                // 回覧のときのみ画面で変更できる項目
                if (null != itemHasAnnotation)
                {
                    // itemTransferType is non-null here because of the default above; only a
                    // Circularity transfer turns on system editing.
                    if (DtTransferType.Circularity.Equals(itemTransferType.Value))
                    {
                        // In any other transfer type, IsSystemEditable keeps the value
                        // setXmlElementToItemProperty copied from the Editable child; callers must
                        // see this adjusted flag, because equalsExceptValue compares it.
                        itemHasAnnotation.IsSystemEditable = true;
                    }
                }
                if (null != itemHasMemo)
                {
                    if (DtTransferType.Circularity.Equals(itemTransferType.Value))
                    {
                        itemHasMemo.IsSystemEditable = true;
                    }
                }
                if (null != itemTotalPageNumber)
                {
                    if (DtTransferType.Circularity.Equals(itemTransferType.Value))
                    {
                        itemTotalPageNumber.IsSystemEditable = true;
                    }
                }

                // ここでインスタンスを生成し返す。
                return new CDtMetaDataInfo(i_metaDataFilePath, i_xmlDocument, metaDataDictionary);

            }
            finally
            {
                // Logged in the finally block, so it pairs with the start log on both success and
                // exception.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMetaDataInfo." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// メタデータファイルの要素名と属性情報から、CDtItemPropertyインスタンスを構築し返す。
        /// </summary>
        /// <param name="i_elementName">要素名</param>
        /// <returns>CDtItemPropertyインスタンス</returns>
        [System.CLSCompliant(false)]
        public static CDtItemProperty CreateItemProperty(string i_elementName)
        {
            // Null and empty names are rejected before the fixed-name dispatch below.
            if (string.IsNullOrEmpty(i_elementName))
            {
                throw new ArgumentException("Argument i_elementName is null or empty.");
            }

            CDtItemProperty itemProperty = null;

            // Each branch builds a property with a fixed argument set for that element name; only
            // the nine basic names and PropertyDescriptions are accepted.
            if ("TransferType".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "TransferType",
                    typeof(DtTransferType),
                    null,
                    "TransferType",
                    "TransferType",
                    true,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    false,
                    false);
            }
            else if ("Version".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "Version",
                    typeof(string),
                    null,
                    "Version",
                    "Version",
                    true,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    false,
                    false);
                // Version, DocumentPath and Convert get TextType String, whereas CircularComment
                // gets Note.
                itemProperty.TextType = DtTextType.String;
            }
            else if ("DocumentID".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "DocumentID",
                    typeof(Guid),
                    null,
                    "DocumentID",
                    "DocumentID",
                    true,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    false,
                    false);
            }
            else if ("CreatedDate".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "CreatedDate",
                    typeof(DateTime),
                    null,
                    "CreatedDate",
                    "CreatedDate",
                    true,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    false,
                    false);
                // DateOnly is false for CreatedDate and TimeOutDate, so their time of day is kept.
                itemProperty.DateOnly = false;
            }
            else if ("TimeOutDate".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "TimeOutDate",
                    typeof(DateTime),
                    null,
                    "TimeOutDate",
                    "TimeOutDate",
                    false,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    false,
                    false);
                itemProperty.DateOnly = false;
            }
            else if ("DocumentPath".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "DocumentPath",
                    typeof(string),
                    null,
                    "DocumentPath",
                    "DocumentPath",
                    true,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    false,
                    true);
                itemProperty.TextType = DtTextType.String;
            }
            else if ("Convert".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "Convert",
                    typeof(DtConvertType),
                    null,
                    "Convert",
                    "Convert",
                    false,
                    false,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    true,
                    true);
                // Convert is typed as DtConvertType, but its text in the file is "original" or
                // "pdf", and setXmlElementToItemProperty and updateBasicItemProperty map between
                // the two.
                itemProperty.TextType = DtTextType.String;
            }
            else if ("DocumentName".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "DocumentName",
                    typeof(string),
                    null,
                    "DocumentName",
                    "DocumentName" + "（※ローカライズしていません）",
                    false,
                    true,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    true,
                    true);
                itemProperty.TextType = DtTextType.String;
            }
            else if ("CircularComment".Equals(i_elementName))
            {
                itemProperty = new CDtItemProperty(
                    "CircularComment",
                    typeof(string),
                    null,
                    "CircularComment",
                    "CircularComment" + "（※ローカライズしていません）",
                    false,
                    true,
                    DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    false,
                    true,
                    true);
                // CircularComment is the only basic item with TextType Note; DocumentName, built
                // with the same flags, uses String.
                itemProperty.TextType = DtTextType.Note;
            }
            else if ("PropertyDescriptions".Equals(i_elementName))
            {
                // This is only a shell: setXmlElementToItemProperty then fills in Item,
                // CanonicalName, Format, TextType, the flags and the display name from the
                // element's children.
                itemProperty = new CDtItemProperty(
                    "PropertyDescriptions",
                    typeof(string),
                    null,
                    "PropertyDescriptions",
                    null,
                    false,
                    true,
                    DtItemProprtyType.EXTENSION_ITEM_PROPERTY,
                    false,
                    true,
                    true);
                itemProperty.TextType = DtTextType.Note;
            }
            else
            {
                // When called from createInstance, names reaching here were already normalized by
                // getElementName, which accepts exactly the names above.
                throw new ArgumentOutOfRangeException("ElementName is unknown. ElementName=" + i_elementName);
            }

            // Every property created here, including the defaults added by createInstance, gets
            // Owner User.
            itemProperty.Owner = DtPropertyOwner.User;
            return itemProperty;
        }
        #endregion メソッド

        #region CDtItemPropertyのプロパティの値をメタデータファイルに書き込むのに適した文字列へと変換するメソッド


        /// <summary>
        /// CDtItemPropertyProperty.Valueをメタデータファイル書き込み用の文字列に変換します。
        /// </summary>
        /// <param name="i_value">CDtItemPropertyProperty.Valueの値</param>
        /// <returns>文字列に変換した値</returns>
        public static string ConvertItemPropertyValueToString(object i_value)
        {
            // Callers handle null before calling: updateBasicItemProperty and
            // UpdatePropertyDescription empty the element instead.
            if (null == i_value)
            {
                throw new ArgumentNullException("i_value", "Argument i_Value is null.");
            }

            string convertedValue = "";

            // Double uses round-trip format, e.g. 0.1 becomes "0.1"; a DateTime is converted to
            // UTC and written in "o" format ending in Z; a Boolean becomes "true" or "false".
            if (i_value is Double)
            {
                // double形の値であるならば、区切りなしで（ラウンドトリップ）拡張Double(17桁)を使用する
                convertedValue = ((double)i_value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (i_value is DateTime)
            {
                // DateTimeならばUniversalTimezoneに変換して、ISO 8601文字列形式で表示する
                DateTime dateValue = (DateTime)i_value;
                // UniversalTimezoneに変換
                dateValue = dateValue.ToUniversalTime();
                // DateTime値をISO 8601文字列形式（ラウンドトリップ）に変換
                convertedValue = dateValue.ToString("o", CultureInfo.InvariantCulture);
            }
            else if (i_value is Boolean)
            {
                // 名前は小文字で出力する
                convertedValue = i_value.ToString().ToLower(CultureInfo.InvariantCulture);
            }
            else if (i_value is long)
            {
                // Integers and decimals use the invariant culture with no group separators, e.g.
                // decimal 1234.5 becomes "1234.5", which ToInt64, ToInt32 and ToDecimal read back.
                convertedValue = ((long)i_value).ToString(CultureInfo.InvariantCulture);
            }
            else if (i_value is int)
            {
                convertedValue = ((int)i_value).ToString(CultureInfo.InvariantCulture);
            }
            else if (i_value is decimal)
            {
                convertedValue = ((decimal)i_value).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // 上記以外はstringのみ対応します。
                convertedValue = i_value as string;
                // Any other type, including Guid, Color and the two enums, ends here and is
                // rejected unless it is a string; this is why Convert is written by its own branch
                // in updateBasicItemProperty.
                if (null == convertedValue)
                {
                    throw new ArgumentOutOfRangeException("i_value", "Argument i_Value isn't supported type.");
                }
            }
            return convertedValue;
        }

        /// <summary>
        /// XMLより取得した文字列を実際の値の型に変換する。
        /// </summary>
        /// <param name="i_value">XMLより取得した文字列</param>
        /// <param name="i_convertToType">実際の値の型</param>
        /// <returns>実際の値の型</returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {
            // Dispatches on exact Type equality, so a subclass or nullable type finds no match;
            // for example ("42", typeof(int)) returns a boxed 42.
            if (null == i_value)
            {
                throw new ArgumentNullException("i_value", "Argument i_value is null.");
            }
            // A Format that GetTypeFromTypeName could not resolve arrives here as null.
            if (null == i_convertToType)
            {
                throw new ArgumentNullException("i_convertToType", "Argument i_convertToType is null.");
            }

            object value = null;

            if (typeof(string).Equals(i_convertToType))
            {
                value = i_value;
            }
            else if (typeof(double).Equals(i_convertToType))
            {
                value = ToDouble(i_value);
            }
            else if (typeof(DateTime).Equals(i_convertToType))
            {
                value = ToDateTime(i_value);
            }
            else if (typeof(bool).Equals(i_convertToType))
            {
                value = ToBoolean(i_value);
            }
            else if (typeof(Guid).Equals(i_convertToType))
            {
                value = ToGuid(i_value);
            }
            else if (typeof(long).Equals(i_convertToType))
            {
                value = ToInt64(i_value);
            }
            else if (typeof(int).Equals(i_convertToType))
            {
                value = ToInt32(i_value);
            }
            else if (typeof(decimal).Equals(i_convertToType))
            {
                value = ToDecimal(i_value);
            }
            else if (typeof(Color).Equals(i_convertToType))
            {
                value = ToColor(i_value);
            }
            else if (typeof(DtTransferType).Equals(i_convertToType))
            {
                value = ToTransferType(i_value);
            }
            else if (typeof(DtConvertType).Equals(i_convertToType))
            {
                value = ToConvertType(i_value);
            }
            else
            {
                // Unsupported target types raise ArgumentOutOfRangeException rather than
                // FormatException, so the FormatException handler in setXmlElementToItemProperty
                // does not catch them.
                throw new ArgumentOutOfRangeException("Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString());
            }
            return value;
        }

        /// <summary>
        /// 表示される項目を再設定する。
        /// </summary>
        /// <param name="i_itemProperty">新しい索引情報項目表示指示情報</param>
        [System.CLSCompliant(false)]
        public void UpdatePropertyDescription(CDtItemProperty i_itemProperty)
        {
            if (null == i_itemProperty)
            {
                throw new ArgumentNullException("i_itemProperty", "Argument i_itemProperty is null.");
            }

            // The stored item is found by comparing every field except Value, so the argument
            // should be a copy from PropertyDescriptions or AllItemPropertyList with only Value
            // changed.
            CDtItemProperty itemProperty = null;
            XmlElement oldElement = null;
            foreach (CDtItemProperty item in m_metaDataDictionary.Keys)
            {
                // Matching stops at the first equal entry; if two stored items are alike in
                // everything but Value, only the first one enumerated can be updated.
                if (equalsExceptValue(i_itemProperty, item))
                {
                    itemProperty = item;
                    oldElement = m_metaDataDictionary[item];
                    break;
                }
            }
            // Default entries added by createInstance have a null element, so they are reported as
            // not found here just like unmatched items.
            if (null == itemProperty || null == oldElement)
            {
                throw new ArgumentException("Argument i_itemProperty is not found.");
            }

            // Valueを削除して入れ直す
            XmlElement valueElement = null;
            // The element's child elements are searched for the Value child; here the name
            // comparison ignores case, whereas parsing accepts only "Value".
            foreach (XmlElement childNode in oldElement.ChildNodes)
            {
                // 子要素の名前を取得
                string eleName = childNode.Name;
                if ("Value".Equals(eleName, StringComparison.OrdinalIgnoreCase))
                {
                    // Valueを見つける。
                    valueElement = childNode;
                    break;
                }
            }
            if (null == valueElement)
            {
                throw new ArgumentException("ValueNodeItem is not found.");
            }

            // A null Value empties the child by removing its first node; the element itself and
            // its other children are kept.
            if (null == i_itemProperty.Value)
            {
                if (null != valueElement.FirstChild)
                {
                    // Valueを空にする。
                    valueElement.RemoveChild(valueElement.FirstChild);
                }
            }
            else
            {
                // Conversion runs before any XML change, so an unsupported value type throws with
                // both the document and the stored item unchanged.
                string convertedValue = ConvertItemPropertyValueToString(i_itemProperty.Value);
                if (null == valueElement.FirstChild)
                {
                    // An empty Value element has no child yet, so a text node is created from the
                    // owning document; otherwise the existing first node's text is replaced.
                    valueElement.AppendChild(m_xmlDocument.CreateTextNode(convertedValue));
                }
                else
                {
                    valueElement.FirstChild.Value = convertedValue;
                }
            }

            // The in-memory value is set only after the XML write succeeds, keeping the two
            // consistent.
            itemProperty.Value = i_itemProperty.Value;
        }
        #endregion CDtItemPropertyのプロパティの値をメタデータファイルに書き込むのに適した文字列へと変換するメソッド

        #region メソッド

        /// <summary>
        /// メタデータファイルの要素名と属性情報から、CDtItemPropertyインスタンスを構築し返す。
        /// </summary>
        /// <param name="i_navigable">XMLのメタデータ要素</param>
        /// <returns>メタデータファイル構造に対応したCDtItemPropertyインスタンス</returns>
        private static CDtItemProperty convertXmlElementToItemProperty(IXPathNavigable i_navigable)
        {
            if (null == i_navigable)
            {
                throw new ArgumentNullException("i_navigable", "Argument i_navigable is null.");
            }

            CDtItemProperty itemProperty;

            // メタデータファイル内の要素名を取得
            string elementName = getElementName(i_navigable);

            // 要素名から、CDtItemPropertyインスタンスを構築
            itemProperty = CreateItemProperty(elementName);

            // 属性情報を読み取りAttributeにセット
            setXmlElementToItemProperty(elementName, i_navigable, itemProperty);

            // Order matters: the name must be normalized before CreateItemProperty, and the
            // property must exist before its Value and flags are filled from the element.
            return itemProperty;
        }

        /// <summary>
        /// XMLのメタデータ要素から、対応する要素名を取得する。
        /// </summary>
        /// <param name="i_navigable">XMLのメタデータ要素</param>
        /// <returns>対応する要素名</returns>
        private static string getElementName(IXPathNavigable i_navigable)
        {
            if (null == i_navigable)
            {
                throw new ArgumentNullException("i_navigable", "Argument i_navigable is null.");
            }
            // Only XmlElement is accepted even though the parameter type is IXPathNavigable,
            // because the name and children are read through the DOM.
            XmlElement element = i_navigable as XmlElement;
            if (null == element)
            {
                throw new ArgumentOutOfRangeException("i_navigable", "Argument i_navigable is not XmlElement.");
            }
            if (string.IsNullOrEmpty(element.Name))
            {
                throw new ArgumentOutOfRangeException("i_navigable", "Element name is null or empty.");
            }

            // Names are matched ignoring case and returned in canonical spelling, e.g. an element
            // named documentid yields "DocumentID", which the later exact comparisons expect.
            if ("TransferType".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "TransferType";
            }
            else if ("Version".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "Version";
            }
            else if ("DocumentID".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "DocumentID";
            }
            else if ("CreatedDate".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "CreatedDate";
            }
            else if ("TimeOutDate".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "TimeOutDate";
            }
            else if ("DocumentPath".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "DocumentPath";
            }
            else if ("Convert".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "Convert";
            }
            else if ("DocumentName".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "DocumentName";
            }
            else if ("CircularComment".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "CircularComment";
            }
            else if ("PropertyDescriptions".Equals(element.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "PropertyDescriptions";
            }
            else
            {
                // An unknown element name aborts createInstance with FormatException.
                throw new FormatException("Element name is unknown. ElementName=" + element.Name);
            }
        }

        /// <summary>
        /// XMLの要素から値をCDtItemPropertyのプロパティに転記する。
        /// </summary>
        /// <param name="i_elementName">XMLの要素名</param>
        /// <param name="i_navigable">XMLの要素</param>
        /// <param name="o_itemProperty">値を転記するCDtItemPropertyインスタンス</param>
        private static void setXmlElementToItemProperty(string i_elementName, IXPathNavigable i_navigable, CDtItemProperty o_itemProperty)
        {
            if (string.IsNullOrEmpty(i_elementName))
            {
                throw new ArgumentException("Argument i_elementName is null or empty.");
            }
            if (null == i_navigable)
            {
                throw new ArgumentNullException("i_navigable", "Argument i_navigable is null.");
            }
            XmlElement element = i_navigable as XmlElement;
            if (null == element)
            {
                throw new ArgumentOutOfRangeException("i_navigable", "Argument i_navigable is not XmlElement.");
            }

            // valueString stays null when a PropertyDescriptions element has no Value child, and
            // in that case the item's Value is left null.
            string valueString = null;
            // PropertyDescriptions elements are read child by child; every other element takes its
            // value from its own text.
            if ("PropertyDescriptions".Equals(i_elementName))
            {
                // textline is set once the Type child names a type this reader does not display,
                // and it makes later Visible and Editable children be ignored.
                bool textline = false;
                foreach (XmlElement childElement in element.ChildNodes)
                {
                    string childName = childElement.Name;
                    // InnerText is taken for every child, including Type, whose attributes are
                    // read separately below.
                    string val = getXmlElementValueString(childElement);

                    if ("Name".Equals(childName))
                    {
                        // Name sets both Item and CanonicalName, so Item becomes the text that
                        // createInstance matches and equalsExceptValue compares.
                        o_itemProperty.Item = val;
                        // 外部の名前として使われる
                        o_itemProperty.CanonicalName = val;
                    }
                    else if ("Value".Equals(childName))
                    {
                        // The Value text is kept until after the loop, because it can only be
                        // converted once Type has set Format, whichever order the children come
                        // in.
                        valueString = val;
                    }
                    else if ("Type".Equals(childName))
                    {
                        // 最初にTextTypeを定義しておく
                        o_itemProperty.TextType = DtTextType.None;

                        // Format is resolved from the type name; a name that matches no loaded
                        // type leaves Format null.
                        o_itemProperty.Format = GetTypeFromTypeName(val);
                        // String items are Note by default; only Multiple="false" turns them into
                        // String, and a Multiple value that isn't true or false throws
                        // FormatException.
                        if ("System.String".Equals(val))
                        {
                            o_itemProperty.TextType = DtTextType.Note;
                            XmlAttribute attribute = childElement.Attributes["Multiple"];
                            if (null != attribute)
                            {
                                if (!(bool)ConvertStringToItemPropertyValue(attribute.Value, typeof(bool)))
                                {
                                    o_itemProperty.TextType = DtTextType.String;
                                }
                            }
                        }
                        else if ("System.DateTime".Equals(val))
                        {
                            // DateTime items are date-only unless a DateOnly attribute says false.
                            o_itemProperty.DateOnly = true;
                            XmlAttribute attribute = childElement.Attributes["DateOnly"];
                            if (null != attribute)
                            {
                                o_itemProperty.DateOnly = (bool)ConvertStringToItemPropertyValue(attribute.Value, typeof(bool));
                            }
                        }
                        else if ("System.Decimal".Equals(val))
                        {
                            // Decimal limits start at defaults (MaxLength 0, DecimalCount 0, the
                            // full decimal range) and each attribute present overrides one, e.g.
                            // MaxValue="999.99" caps the value at 999.99.
                            o_itemProperty.MaxLength = 0;
                            XmlAttribute attribute = childElement.Attributes["MaxLength"];
                            if (null != attribute)
                            {
                                o_itemProperty.MaxLength = (int)ConvertStringToItemPropertyValue(attribute.Value, typeof(int));
                            }

                            o_itemProperty.DecimalCount = 0;
                            attribute = childElement.Attributes["DecimalCount"];
                            if (null != attribute)
                            {
                                o_itemProperty.DecimalCount = (int)ConvertStringToItemPropertyValue(attribute.Value, typeof(int));
                            }

                            o_itemProperty.MaxValue = decimal.MaxValue;
                            attribute = childElement.Attributes["MaxValue"];
                            if (null != attribute)
                            {
                                o_itemProperty.MaxValue = (decimal)ConvertStringToItemPropertyValue(attribute.Value, typeof(decimal));
                            }

                            o_itemProperty.MinValue = decimal.MinValue;
                            attribute = childElement.Attributes["MinValue"];
                            if (null != attribute)
                            {
                                o_itemProperty.MinValue = (decimal)ConvertStringToItemPropertyValue(attribute.Value, typeof(decimal));
                            }
                        }
                        else if ("System.Double".Equals(val) || "System.Boolean".Equals(val))
                        {
                            // なにもしない
                        }
                        else
                        {
                            // Any other type name, including System.Int32, System.Int64 or
                            // System.Guid, hides the item and makes it non-editable; because the
                            // flags are forced here and later Visible/Editable children are
                            // skipped, the item ends hidden whatever the child order.
                            textline = true;
                            o_itemProperty.IsVisible = false;
                            o_itemProperty.IsUserEditable = false;
                            o_itemProperty.IsSystemEditable = false;
                        }
                    }
                    else if ("DisplayName".Equals(childName))
                    {
                        o_itemProperty.DisplayName = val;
                    }
                    else if ("Visible".Equals(childName))
                    {
                        // Visible is applied only while no unsupported Type has been seen; it must
                        // parse as true or false.
                        if (!textline)
                        {
                            o_itemProperty.IsVisible = (bool)ConvertStringToItemPropertyValue(val, typeof(bool));
                        }
                    }
                    else if ("Editable".Equals(childName))
                    {
                        if (!textline)
                        {
                            o_itemProperty.IsUserEditable = (bool)ConvertStringToItemPropertyValue(val, typeof(bool));
                            // System editability starts equal to user editability; createInstance
                            // may later turn IsSystemEditable on for the circulation items.
                            o_itemProperty.IsSystemEditable = o_itemProperty.IsUserEditable;
                        }
                    }
                    else if ("Required".Equals(childName))
                    {
                        // Required is applied whatever the type, even for items hidden by an
                        // unsupported Type.
                        o_itemProperty.IsRequired = (bool)ConvertStringToItemPropertyValue(val, typeof(bool));
                    }
                    else
                    {
                        // Any child other than the seven names handled above makes the whole load
                        // fail.
                        throw new FormatException("Invalid Element:" + childName);
                    }
                }

                // DisplayNameがない場合は要素名で補う。
                if (null == o_itemProperty.DisplayName)
                {
                    // Without a DisplayName child, the Name text is used, so the item still has a
                    // label.
                    o_itemProperty.DisplayName = o_itemProperty.Item;
                }
            }
            else if ("Convert".Equals(i_elementName))
            {
                // Text "pdf" with a first attribute of "pre" becomes PdfPre and any other first
                // attribute gives PdfPost; any text other than "pdf", including empty, becomes
                // Original. For example, Type="pre" with text pdf yields PdfPre.
                if (element.InnerText == "pdf")
                {
                    if (element.Attributes[0].InnerText == "pre")
                    {
                        valueString = DtConvertType.PdfPre.ToString();
                    }
                    else
                    {
                        valueString = DtConvertType.PdfPost.ToString();
                    }
                }
                else
                {
                    // The enum name is produced as text so the shared conversion below parses it
                    // back with ToConvertType.
                    valueString = DtConvertType.Original.ToString();
                }
            }
            else
            {
                // Basic elements hold their value as plain text; InnerText also joins text from
                // any nested elements.
                valueString = getXmlElementValueString(element);
            }

            // Valueを設定する。
            o_itemProperty.Value = null;
            // Value was reset to null above, so an element with no usable text leaves it null.
            if (null != valueString)
            {
                try
                {
                    // Conversion follows Format, e.g. a CreatedDate text goes through ToDateTime
                    // and a DocumentID text through ToGuid.
                    o_itemProperty.Value = ConvertStringToItemPropertyValue(valueString, o_itemProperty.Format);
                }
                catch (FormatException)
                {
                    // Only a failure on empty text is tolerated: an empty TimeOutDate element
                    // leaves Value null, while text such as "abc" propagates FormatException and
                    // stops the load.
                    if (!string.IsNullOrEmpty(valueString))
                    {
                        // 空の場合は無視する。
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 型の名前から型を解決する。
        /// </summary>
        /// <param name="i_typeName">型の名前</param>
        /// <returns>i_typeNameに該当する型</returns>
        internal static Type GetTypeFromTypeName(string i_typeName)
        {
            if (string.IsNullOrEmpty(i_typeName))
            {
                throw new ArgumentException("Argument i_typeName is null or empty.");
            }

            Type type = null;
            try
            {
                // Type.GetType finds types in the calling assembly and the core library, which
                // covers names such as System.String and System.Decimal.
                type = Type.GetType(i_typeName);

                if (null == type)
                {
                    // As a fallback, every assembly loaded in the current AppDomain is searched
                    // for the full name; the first match wins, and if there is none the method
                    // returns null rather than throwing.
                    foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        type = asm.GetType(i_typeName);
                        if (null != type)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during lookup is reported as FormatException so parsing callers
                // see one failure type.
                throw new FormatException("Type is unknown. TypeName=" + i_typeName);
            }

            return type;
        }

        #region 型変換メソッド

        /// <summary>
        /// 文字列からBoolean値に変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>Boolean値</returns>
        private static Boolean ToBoolean(string i_value)
        {
            bool retValue;
            // 文字列の値がBooleanデータ形式の内、TrueStringもしくはFlaseStringの表現に一致しない場合または、nullの場合は例外投げる。
            if (!bool.TryParse(i_value, out retValue))
            {
                // bool.TryParse accepts true and false in any letter case; texts such as 1 or yes
                // fail here.
                throwConvertFailed(i_value, typeof(bool));
            }
            // throwConvertFailed always throws, so this return is reached only after a successful
            // parse.
            return retValue;
        }

        /// <summary>
        /// 文字列から Double（倍精度浮動小数点数）に変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>Double（倍精度浮動小数点数）</returns>
        private static Double ToDouble(string i_value)
        {
            // Float plus AllowThousands with invariant info accepts a sign, decimal point,
            // exponent and comma grouping, e.g. "1,234.5e1" gives 12345.
            Double ret = 0;
            // 文字列の値が Double データ形式の内、有効なスタイルとinvariantカルチャの 指定に一致しない場合または、nullの場合は例外投げる。
            if (!Double.TryParse(i_value, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out ret))
            {
                throwConvertFailed(i_value, typeof(Double));
            }
            return ret;
        }

        /// <summary>
        /// 文字列から日時（DateTime）に変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>日時（DateTime）</returns>
        private static DateTime ToDateTime(string i_value)
        {
            // A new DateTimeFormatInfo is culture-independent; AssumeUniversal treats a text
            // without an offset as UTC but yields local time, so the ToUniversalTime call turns it
            // back into UTC, e.g. "18:00+09:00" ends as 09:00 UTC.
            DateTime dt;
            // 文字列の値がDateTimeデータ形式の内、使用可能なスタイルの指定に一致しない場合は、nullの場合は例外投げる。
            if (!System.DateTime.TryParse(i_value, (new DateTimeFormatInfo()), DateTimeStyles.AssumeUniversal, out dt))
            {
                throwConvertFailed(i_value, typeof(DateTime));
            }
            // UniversalTimezoneに変換
            dt = dt.ToUniversalTime();
            return dt;
        }

        /// <summary>
        /// 文字列からGuidに変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>Guid値</returns>
        private static Guid ToGuid(string i_value)
        {
            //初期化
            Guid guid = Guid.Empty;
            try
            {
                // The Guid constructor accepts the usual forms such as 32 hex digits, hyphenated
                // groups, or braces; each of its failure exceptions is turned into FormatException
                // below.
                guid = new Guid(i_value);
            }
            catch (ArgumentNullException)
            {
                //文字列の値がGuidデータ形式に一致しない場合は、nullの場合は例外投げる。
                throwConvertFailed(i_value, typeof(Guid));
            }
            catch (FormatException)
            {
                //文字列の値がGuidデータ形式に一致しない場合は、nullの場合は例外投げる。
                throwConvertFailed(i_value, typeof(Guid));
            }
            catch (OverflowException)
            {
                //文字列の値がGuidデータ形式に一致しない場合は、nullの場合は例外投げる。
                throwConvertFailed(i_value, typeof(Guid));
            }
            // Returns the parsed Guid; Guid.Empty is only the starting value, since every failure
            // throws.
            return guid;
        }

        /// <summary>
        /// 文字列から System.Int64（64 ビット符号付き整数）に変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>System.Int64（64 ビット符号付き整数）</returns>
        private static long ToInt64(string i_value)
        {
            long ret = 0;
            // 文字列の値がint64データ形式の内、有効なスタイルとinvariantカルチャの 指定に一致しない場合は、nullの場合は例外投げる。
            if (!long.TryParse(i_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret))
            {
                throwConvertFailed(i_value, typeof(long));
            }
            return ret;
        }

        /// <summary>
        /// 文字列から int（32 ビット符号付き整数）に変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>int（32 ビット符号付き整数）</returns>
        private static int ToInt32(string i_value)
        {
            // Same styles for int; e.g. "3000000000" exceeds the int range, fails to parse and
            // becomes FormatException.
            int ret = 0;
            // 文字列の値がint32データ形式の内、有効なスタイルとinvariantカルチャの 指定に一致しない場合は、nullの場合は例外投げる。
            if (!int.TryParse(i_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret))
            {
                throwConvertFailed(i_value, typeof(int));
            }
            return ret;
        }

        /// <summary>
        /// 文字列から System.Decimal（10 進浮動小数点数）に変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>System.Decimal（10 進浮動小数点数）</returns>
        private static decimal ToDecimal(string i_value)
        {
            // 文字列の値がdecimalデータ形式の内、有効なスタイルとinvariantカルチャの 指定に一致しない場合は、nullの場合は例外投げる。
            decimal ret = 0;
            // Invariant decimal parsing with grouping and exponent; the result feeds MaxValue,
            // MinValue and decimal-typed values.
            if (!decimal.TryParse(i_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret))
            {
                throwConvertFailed(i_value, typeof(decimal));
            }
            return ret;
        }

        /// <summary>
        /// 文字列からColorに変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>Color</returns>
        private static Color ToColor(string i_value)
        {
            // The text is read as eight hex digits in alpha, red, green, blue order after one
            // leading character, e.g. "#FF102030" gives A=255, R=16, G=32, B=48; characters after
            // the ninth are ignored.
            Color targetColor = Color.Empty;
            int a;
            int r;
            int g;
            int b;

            //"#"を取り除いたものを一文字ずつ数値化かつ文字列からの変換可否をチェック。
            bool aHex = int.TryParse
                (i_value.Substring(1, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out a);
            bool rHex = int.TryParse
                (i_value.Substring(3, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out r);
            bool gHex = int.TryParse
                (i_value.Substring(5, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out g);
            bool bHex = int.TryParse
                (i_value.Substring(7, 2), NumberStyles.HexNumber, new NumberFormatInfo(), out b);

            // Each pair must parse as hexadecimal; any failure becomes FormatException.
            if (aHex && rHex && gHex && bHex)
            {
                try
                {
                    targetColor = Color.FromArgb(a, r, g, b);
                }
                catch (ArgumentException)
                {
                    //i_valueが8文字であればここに来ることはない
                    throwConvertFailed(i_value, typeof(Color));
                }
            }
            else
            {
                throwConvertFailed(i_value, typeof(Color));
            }

            return targetColor;
        }

        /// <summary>
        /// 文字列からDtTransferTypeに変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>DtTransferType</returns>
        private static DtTransferType ToTransferType(string i_value)
        {
            DtTransferType targetVal = DtTransferType.None;
            try
            {
                // Enum.Parse is case-sensitive here, so "pdfpre" fails; a numeric text such as "1"
                // is accepted and gives that underlying value.
                targetVal = (DtTransferType)Enum.Parse(typeof(DtTransferType), i_value, false);
            }
            catch (ArgumentException)
            {
                //指定された文字列に該当する列挙型がない場合、nullの場合、空文字の場合に起きる。
                throwConvertFailed(i_value, typeof(DtTransferType));
            }
            return targetVal;
        }

        /// <summary>
        /// 文字列からDtConvertTypeに変換します。
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <returns>DtConvertType</returns>
        private static DtConvertType ToConvertType(string i_value)
        {
            DtConvertType targetVal = DtConvertType.None;
            try
            {
                // Used with the member names set in setXmlElementToItemProperty, which match
                // exactly; case-sensitive like ToTransferType.
                targetVal = (DtConvertType)Enum.Parse(typeof(DtConvertType), i_value, false);
            }
            catch (ArgumentException)
            {
                //指定された文字列に該当する列挙型がない場合、nullの場合、空文字の場合に起きる。
                throwConvertFailed(i_value, typeof(DtConvertType));
            }
            return targetVal;
        }

        #endregion 型変換メソッド

        /// <summary>
        /// 型変換に失敗した場合に呼び出される
        /// </summary>
        /// <param name="i_value">変換しようとした文字列</param>
        /// <param name="i_convertToType">変換しようとした型</param>
        private static void throwConvertFailed(string i_value, Type i_convertToType)
        {
            // Never returns: a missing type gives ArgumentNullException, and otherwise
            // FormatException is thrown.
            if (null == i_convertToType)
            {
                throw new ArgumentNullException("i_convertToType", "Argument i_convertToType is null.");
            }
            // The message names both the text and the target type, e.g. String[abc] ->
            // System.Guid.
            throw new FormatException("Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString());
        }

        /// <summary>
        /// XMLの要素から値を取得する。
        /// </summary>
        /// <param name="i_element">XMLの要素</param>
        /// <returns>XMLから取得した文字列</returns>
        private static string getXmlElementValueString(XmlElement i_element)
        {
            if (null == i_element)
            {
                throw new ArgumentNullException("i_element", "Argument i_element is null.");
            }
            // InnerText joins all descendant text, e.g. a child containing "a" then a nested
            // element with "c" yields "ac".
            return i_element.InnerText;
        }

        /// <summary>
        /// BasicItemPropertyを更新する
        /// </summary>
        /// <param name="i_itemProperty">更新するBasicItemProperty</param>
        /// <param name="i_value">RishText形式でないデータのItemPropertyに設定する値</param>
        private void updateBasicItemProperty(CDtItemProperty i_itemProperty, object i_value)
        {
            // The indexer throws KeyNotFoundException for a property that is not in the
            // dictionary.
            XmlElement element = m_metaDataDictionary[i_itemProperty];
            // A null element marks a default entry added by createInstance; the XML is left alone
            // and a caution is logged, but Value is still set at the end.
            if (null == element)
            {
                CDtDefines.Logger.LogComment(
                    CIwLogger.LogLevel.LEVEL_CAUTION,
                    "BasicItemProperty do not update because {0} : {1} at {2}",
                    new object[] { "The element doesn't exist.", i_itemProperty.Item, GetType().Name + "." + CIwLogger.GetMethodName() });
            }
            else if (null == i_value)
            {
                // Valueを空にする。
                if (null != element.FirstChild)
                {
                    // Removing the first child empties a text-only element; attributes such as
                    // Convert's Type are left in place.
                    element.RemoveChild(element.FirstChild);
                }
            }
            // 画像変換指示のみ、内部で型を変換の必要がある
            else if ("Convert".Equals(i_itemProperty.Item))
            {
                // Convert is written as its file vocabulary rather than the enum name, matching
                // what setXmlElementToItemProperty reads back.
                string ret = null;
                string typeAttributeValue = null;
                // The Convert setter turns None into null before calling, so only Original, PdfPre
                // and PdfPost reach this mapping.
                if (DtConvertType.Original.Equals(i_value))
                {
                    ret = "original";
                    typeAttributeValue = null;
                }
                else if (DtConvertType.PdfPre.Equals(i_value))
                {
                    ret = "pdf";
                    typeAttributeValue = "pre";
                }
                else if (DtConvertType.PdfPost.Equals(i_value))
                {
                    ret = "pdf";
                    typeAttributeValue = "post";
                }
                // The text is set before the attribute is adjusted, so after a successful call
                // both match the chosen conversion.
                if (null == element.FirstChild)
                {
                    element.AppendChild(m_xmlDocument.CreateTextNode(ret));
                }
                else
                {
                    element.FirstChild.Value = ret;
                }
                // Original carries no Type attribute, so any existing one is removed; the pdf
                // forms create the attribute if missing and overwrite it otherwise.
                if (DtConvertType.Original.Equals(i_value))
                {
                    element.RemoveAttribute("Type");
                }
                else
                {
                    XmlAttribute attribute;
                    if (null == element.Attributes["Type"])
                    {
                        attribute = m_xmlDocument.CreateAttribute("Type");
                        attribute.Value = typeAttributeValue;
                        element.Attributes.Append(attribute);
                    }
                    else
                    {
                        element.Attributes["Type"].Value = typeAttributeValue;
                    }
                }
            }
            else
            {
                // Every other basic value goes through the general converter, e.g. a DocumentName
                // of "abc" becomes text "abc"; an unsupported value type throws before the XML is
                // touched.
                string convertedValue = ConvertItemPropertyValueToString(i_value);
                if (null == element.FirstChild)
                {
                    element.AppendChild(m_xmlDocument.CreateTextNode(convertedValue));
                }
                else
                {
                    element.FirstChild.Value = convertedValue;
                }
            }

            // Value is stored last, so a failed write leaves the previous value; for a default
            // entry it is the only change made.
            i_itemProperty.Value = i_value;
        }

        /// <summary>
        /// 与えられたインスタンスを比較し、Value以外のプロパティが等しいか判別する
        /// </summary>
        /// <param name="i_baseItemProperty">判定される対象</param>
        /// <param name="i_checkItemProperty">判定する</param>
        /// <returns>一致したらtrue,一致していなかったらfalse</returns>
        private static bool equalsExceptValue(CDtItemProperty i_baseItemProperty, CDtItemProperty i_checkItemProperty)
        {
            // A null on either side is treated as not equal rather than throwing.
            if (null == i_baseItemProperty || null == i_checkItemProperty)
            {
                return false;
            }

            //ここでValueを除く値を比較する
            if (!equalsChoiceItems(i_baseItemProperty.ChoiceItems, i_checkItemProperty.ChoiceItems))
            {
                return false;
            }
            else
            {
                // Nineteen fields besides the choice lists must match; MinValue and MaxValue use
                // value equality, but DefaultValue must be the same object reference or both null.
                return
                    i_checkItemProperty.Item == i_baseItemProperty.Item &&
                    i_checkItemProperty.Format == i_baseItemProperty.Format &&
                    i_checkItemProperty.CanonicalName == i_baseItemProperty.CanonicalName &&
                    i_checkItemProperty.DisplayName == i_baseItemProperty.DisplayName &&
                    i_checkItemProperty.IsRequired == i_baseItemProperty.IsRequired &&
                    i_checkItemProperty.IsSearchable == i_baseItemProperty.IsSearchable &&
                    i_checkItemProperty.ItemProprtyTypeELROVO == i_baseItemProperty.ItemProprtyTypeELROVO &&
                    i_checkItemProperty.IsUserEditable == i_baseItemProperty.IsUserEditable &&
                    i_checkItemProperty.IsSystemEditable == i_baseItemProperty.IsSystemEditable &&
                    i_checkItemProperty.IsVisible == i_baseItemProperty.IsVisible &&
                    i_checkItemProperty.MaxLength == i_baseItemProperty.MaxLength &&
                    Object.Equals(i_checkItemProperty.MinValue, i_baseItemProperty.MinValue) &&
                    Object.Equals(i_checkItemProperty.MaxValue, i_baseItemProperty.MaxValue) &&
                    i_checkItemProperty.TextType == i_baseItemProperty.TextType &&
                    i_checkItemProperty.DateOnly == i_baseItemProperty.DateOnly &&
                    i_checkItemProperty.Owner == i_baseItemProperty.Owner &&
                    i_checkItemProperty.DecimalCount == i_baseItemProperty.DecimalCount &&
                    i_checkItemProperty.IsBooleanNullable == i_baseItemProperty.IsBooleanNullable &&
                    Object.ReferenceEquals(i_checkItemProperty.DefaultValue, i_baseItemProperty.DefaultValue);
            }
        }

        /// <summary>
        /// 選択肢の値を比較し、一致かを判別する。
        /// </summary>
        /// <param name="i_baseChoiceItems">選択肢</param>
        /// <param name="i_checkChoiceItems">比較対象の選択肢</param>
        /// <returns>i_baseChoiceItemsとi_checkChoiceItemsが同じ選択肢ならば true、そうでなければfalse。</returns>
        private static bool equalsChoiceItems(IList<object> i_baseChoiceItems, IList<object> i_checkChoiceItems)
        {
            bool isEqual = false;

            //両方とも、選択肢が存在しない場合
            if (null == i_baseChoiceItems && null == i_checkChoiceItems)
            {
                // Two null lists count as equal; one null and one non-null leave isEqual false.
                isEqual = true;
            }
            //両方とも、選択肢が存在した場合
            else if (null != i_baseChoiceItems && null != i_checkChoiceItems)
            {
                //選択肢の数が違ったらfalse
                if (i_baseChoiceItems.Count != i_checkChoiceItems.Count)
                {
                    // Lists of different length differ, e.g. two choices against three.
                    return false;
                }

                int counter = 0;
                // Comparison is positional, so lists with the same elements in a different order,
                // such as [A, B] and [B, A], are unequal.
                foreach (object value in i_checkChoiceItems)
                {
                    //値が異なったらfalse
                    if (!Object.Equals(value, i_baseChoiceItems[counter]))
                    {
                        return false;
                    }
                    counter++;
                }
                isEqual = true;
            }

            // Reaches true only when both lists are null or every position matched.
            return isEqual;
        }

        #endregion メソッド

    }
}
