/*
 * Keeps the FAX send settings dialog's settings in an XmlDocument and mirrors them into typed
 * properties. These cover window size, address book path and sheet, cover page sender fields,
 * search word, prefix number, per-device line ids, the column layout of two list views, and e-mail
 * notification settings. A document comes either from LoadSettingFile or, for a fresh one, from
 * SetNewRootNode. SetInitialNodeData then caches the attribute and element nodes in the m_ fields,
 * adds some missing pieces, and copies node values into the properties. After the dialog changes
 * the properties, SavePropertyDataToXmlNodes writes them back through the cached nodes and
 * rebuilds the LineId and list view elements, and SaveWindowXmlDocument writes the whole document
 * to a file. The cached nodes point into the live document and are assigned only by
 * SetInitialNodeData, so that call has to run on the current document before anything is saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信設定ダイアログXMLドキュメントクラス
    /// </summary>
    public class CDtFaxSendSetDialogXmlDocument
    {
        #region メンバ変数
        /// <summary>
        /// The document that every load, edit and save works on. LoadSettingFile passes it to the
        /// accessor by ref, and SetNewRootNode replaces it outright, so node fields cached from an
        /// earlier instance no longer point into the current one.
        /// </summary>
        private XmlDocument m_faxSendSetDialogXmlDocument;
        /// <summary>
        /// Root element of the current document, taken from DocumentElement by LoadSettingFile or
        /// set to the new element by SetNewRootNode. SetInitialNodeData, SavePropertyDataToXmlNodes
        /// and saveListViewNode all start from it, so one of those two methods has to run first.
        /// </summary>
        private XmlNode m_rootNode;
        /// <summary>
        /// Attribute nodes of the root element. The node itself is kept rather than its text,
        /// because setting its Value in SavePropertyDataToXmlNodes edits the document in place.
        /// </summary>
        private XmlNode m_windowWidthNode;
        private XmlNode m_windowHeightNode;
        /// <summary>
        /// Attribute nodes of the FaxSendInfo element; they are assigned only when that element is
        /// among the root's children.
        /// </summary>
        private XmlNode m_abkFilePathNode;
        private XmlNode m_selectSheetNameNode;
        private XmlNode m_addressBookLastSelectIndexNode;
        /// <summary>
        /// Attribute nodes of the FaxCoverPageInfo element; each stays null if that element or
        /// attribute is absent.
        /// </summary>
        private XmlNode m_templateNameNode;
        private XmlNode m_descriptionMaskNode;
        private XmlNode m_fromNameNode;
        private XmlNode m_fromNumberNode;
        private XmlNode m_fromCompanyNode;
        private XmlNode m_fromDepartmentNode;
        private XmlNode m_commentNode;
        /// <summary>
        /// These two hold whole elements and are read and written through InnerText.
        /// SetInitialNodeData creates them when its loop found none.
        /// </summary>
        private XmlNode m_searchWordNode;
        private XmlNode m_prefixNumberNode;
        /// <summary>
        /// Attribute nodes of FaxConfirmationInfo. If EmailNotify was not found, SetInitialNodeData
        /// appends a new FaxConfirmationInfo element with three empty attributes and takes all
        /// three nodes from it.
        /// </summary>
        private XmlNode m_emailNotifyNode;
        private XmlNode m_emailNotifyTypeNode;
        private XmlNode m_emailAddressNode;
        #endregion

        #region プロパティ
        /// <summary>
        /// 画面の幅
        /// </summary>
        internal double WindowWidth
        {
            // Starts at DEFAULT_DIALOG_WIDTH and is replaced by the width attribute. It is parsed
            // and written with the invariant culture on both sides.
            get;
            set;
        }

        /// <summary>
        /// 画面の高さ
        /// </summary>
        internal double WindowHeight
        {
            get;
            set;
        }

        /// <summary>
        /// テンプレート名
        /// </summary>
        internal string TemplateName
        {
            get;
            set;
        }

        /// <summary>
        /// アドレス帳ファイルパス
        /// </summary>
        internal string AbkFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// 選択しているシート名
        /// </summary>
        internal string SelectSheetName
        {
            get;
            set;
        }

        /// <summary>
        /// アドレス帳最後に選択されているインデックス
        /// </summary>
        internal int AddressBookLastSelectIndex
        {
            // Stays 0 while the addressBookLastSelect attribute is empty, as it is in a document
            // built by SetNewRootNode.
            get;
            set;
        }

        /// <summary>
        /// カバーページ正当性チェック設定
        /// </summary>
        internal uint FaxDescriptionMask
        {
            // Starts at the value set in initializeProperty and keeps it while the descriptionMask
            // attribute is empty. Otherwise the text is parsed as an unsigned 32-bit number, so
            // text such as -1 throws OverflowException, and SetInitialNodeData logs it.
            get;
            set;
        }

        /// <summary>
        /// 表紙ヘッダー値プロパティ
        /// </summary>
        internal string FromName
        {
            get;
            set;
        }

        /// <summary>
        /// 表紙ヘッダー値プロパティ
        /// </summary>
        internal string FromNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 表紙ヘッダー値プロパティ
        /// </summary>
        internal string FromCompany
        {
            get;
            set;
        }

        /// <summary>
        /// 表紙ヘッダー値プロパティ
        /// </summary>
        internal string FromDepartment
        {
            get;
            set;
        }

        /// <summary>
        /// コメント
        /// </summary>
        internal string Comment
        {
            get;
            set;
        }

        /// <summary>
        /// 検索語
        /// </summary>
        internal string SearchWord
        {
            get;
            set;
        }

        /// <summary>
        /// プレフィックス番号
        /// </summary>
        internal string PrefixNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 回線割当情報
        /// </summary>
        internal IDictionary<string, Int16> SelectedLineTable
        {
            // Maps the device attribute of each LineId element to its 16-bit line number;
            // SavePropertyDataToXmlNodes writes one LineId element per entry.
            get;
            set;
        }

        /// <summary>
        /// 住所録の項目リスト
        /// </summary>
        internal IList<CDtFaxSendSetDialogListViewData> AddressHeaderList
        {
            // Name, width and sort type of each address list view column, in document order;
            // filled by SetInitialNodeData and written back by saveListViewNode.
            get;
            set;
        }

        /// <summary>
        /// 宛先の項目リスト
        /// </summary>
        internal IList<CDtFaxSendSetDialogListViewData> RecipientHeaderList
        {
            get;
            set;
        }

        /// <summary>
        /// メール通知
        /// </summary>
        internal bool EmailNotify
        {
            get;
            set;
        }

        /// <summary>
        /// 通知するタイミング
        /// </summary>
        internal int EmailNotifyType
        {
            // Read from the EmailNotifyType attribute with Convert.ToInt32 and written back as
            // invariant-culture text.
            get;
            set;
        }

        /// <summary>
        /// メールアドレス
        /// </summary>
        internal string EmailAddress
        {
            get;
            set;
        }

        #endregion

        #region 定数
        /// <summary>
        /// 【FaxSendSetDialog】ルートノードのノード名
        /// </summary>
        private const string XML_NODE_FAX_SEND_DIALOG = "FaxSendSetDialog";

        /// <summary>
        /// 【FaxSendSetDialog】ウィンドウ幅のノード名
        /// </summary>
        private const string XML_ATTR_WINDOW_WIDTH = "width";

        /// <summary>
        /// 【FaxSendSetDialog】ウィンドウ高さのノード名
        /// </summary>
        private const string XML_ATTR_WINDOW_HEIGHT = "height";

        /// <summary>
        /// 【FaxSendInfo】ノード名
        /// </summary>
        private const string XML_NODE_FAX_SEND_INFO = "FaxSendInfo";

        /// <summary>
        /// 【FaxSendInfo】アドレス帳のファイルパスの属性名
        /// </summary>
        private const string XML_ATTR_ABK_FILE_PATH = "abkFilePath";

        /// <summary>
        /// 【FaxSendInfo】選択しているシート名の属性名
        /// </summary>
        private const string XML_ATTR_SELECT_SHEET_NAME = "selectSheetName";

        /// <summary>
        /// 【FaxSendInfo】アドレス帳の選択インデックスの属性名
        /// </summary>
        private const string XML_ATTR_ADDR_BOOK_SELECT = "addressBookLastSelect";

        /// <summary>
        /// 【FaxCoverPageInfo】ノード名
        /// </summary>
        private const string XML_NODE_FAX_COVER_PAGE_INFO = "FaxCoverPageInfo";

        /// <summary>
        /// 【FaxCoverPageInfo】テンプレート名の属性名
        /// </summary>
        private const string XML_ATTR_COVER_TEMPLATE = "coverTemplate";

        /// <summary>
        /// 【FaxCoverPageInfo】正当性チェック設定ビットの属性名
        /// </summary>
        private const string XML_ATTR_DESCRIPTION_MASK = "descriptionMask";

        /// <summary>
        /// 【FaxCoverPageInfo】FROM名の属性名
        /// </summary>
        private const string XML_ATTR_FROM_NAME = "fromName";

        /// <summary>
        /// 【FaxCoverPageInfo】FROM番号の属性名
        /// </summary>
        private const string XML_ATTR_FROM_NUMBER = "fromNumber";

        /// <summary>
        /// 【FaxCoverPageInfo】FROM会社の属性名
        /// </summary>
        private const string XML_ATTR_FROM_COMPANY = "fromCompany";

        /// <summary>
        /// 【FaxCoverPageInfo】FROM部署の属性名
        /// </summary>
        private const string XML_ATTR_FROM_DEPARTMENT = "fromDepartment";

        /// <summary>
        /// 【FaxCoverPageInfo】コメントの属性名
        /// </summary>
        private const string XML_ATTR_COMMENT = "comment";

        /// <summary>
        /// 【SearchWord】ノード名
        /// </summary>
        private const string XML_NODE_SEARCH_WORD = "SearchWord";

        /// <summary>
        /// 【PrefixNumber】ノード名
        /// </summary>
        private const string XML_NODE_PREFIX_NUMBER = "PrefixNumber";

        /// <summary>
        /// 【LineId】ノード名
        /// </summary>
        private const string XML_NODE_LINE_ID = "LineId";

        /// <summary>
        /// 【LineId】デバイスの属性名
        /// </summary>
        private const string XML_ATTR_DEVICE = "device";

        /// <summary>
        /// 【AddressListView】ノード名
        /// </summary>
        private const string XML_NODE_ADDRESS_LISTVIEW = "AddressListView";

        /// <summary>
        /// 【RecipientListView】ノード名
        /// </summary>
        private const string XML_NODE_RECIPIENT_LISTVIEW = "RecipientListView";

        /// <summary>
        /// 【ColumnInfo】ノード名
        /// </summary>
        private const string XML_NODE_COLUMNINFO = "ColumnInfo";

        /// <summary>
        /// 【AddressListView】【RecipientListView】名称の属性名
        /// </summary>
        private const string XML_ATTR_LISTVIEW_NAME = "name";

        /// <summary>
        /// 【AddressListView】【RecipientListView】幅の属性名
        /// </summary>
        private const string XML_ATTR_LISTVIEW_WIDTH = "width";

        /// <summary>
        /// 【AddressListView】【RecipientListView】ソート状態の属性名
        /// </summary>
        private const string XML_ATTR_LISTVIEW_SORTTYPE = "sortType";

        /// <summary>
        /// 【FaxConfirmationInfo】ノード名
        /// </summary>
        private const string XML_NODE_FAX_CONFIRMATION_INFO = "FaxConfirmationInfo";

        /// <summary>
        /// 【FaxConfirmationInfo】メール通知の属性名
        /// </summary>
        private const string XML_ATTR_EMAIL_NOTIFY = "EmailNotify";

        /// <summary>
        /// [FaxConfirmationInfo]通知するタイミングの属性名
        /// </summary>
        private const string XML_ATTR_EMAIL_NOTIFY_TYPE = "EmailNotifyType";

        /// <summary>
        /// 【FaxConfirmationInfo】メールアドレスの属性名
        /// </summary>
        private const string XML_ATTR_EMAIL_ADDRESS = "EmailAddress";

        /// <summary>
        /// FAX送信設定ダイアログ幅のデフォルト値
        /// </summary>
        private const double DEFAULT_DIALOG_WIDTH = 740;

        /// <summary>
        /// FAX送信設定ダイアログ高さのデフォルト値
        /// </summary>
        private const double DEFAULT_DIALOG_HEIGHT = 628;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFaxSendSetDialogXmlDocument()
        {
            // XMLドキュメントの生成
            m_faxSendSetDialogXmlDocument = new XmlDocument();
            // プロパティを初期化

            initializeProperty();
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 設定ファイルから読み込む
        /// </summary>
        /// <param name="i_path">設定ファイルパス</param>
        internal void LoadSettingFile(string i_path)
        {
            // Every exception raised in this try, including the one for a file without a root
            // element, is logged and rethrown as a CDtFaxSendSetException that wraps the original,
            // so callers see a single exception type.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtXmlFileAccess accessor = new CDtXmlFileAccess();
                // The document is passed by ref, so the accessor can assign it a different
                // instance; that is why the root is read from the field after this call.
                accessor.LoadXmlFile(ref m_faxSendSetDialogXmlDocument, i_path);

                // DocumentElement is null when the loaded document has no root element; without
                // the check below, SetInitialNodeData would fail on its first attribute lookup.
                m_rootNode = m_faxSendSetDialogXmlDocument.DocumentElement;
                if (m_rootNode == null)
                {
                    // Thrown inside the try, so the catch below logs and wraps it like any other
                    // load error.
                    throw new FormatException(string.Format(
                        CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "FaxSendSetDialog data don't exist."));
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtFaxSendSetException("XML設定ファイルの読込み時にエラーが発生しました。", exception);
            }
            finally
            {
                // Logged in finally, so the end entry is written on success and on failure alike.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期用ノードデータをセットする
        /// </summary>
        internal void SetInitialNodeData()
        {
            // Xml解析用
            XmlNodeList childNodes = null;
            // Reused for the column children of both list view elements.
            XmlNodeList childNodesChild = null;

            // Argument, format and overflow errors in the loop body are logged per child element,
            // and the loop moves on. XML, invalid-operation, argument, format and overflow errors
            // that reach the outer catches are logged and swallowed. In that case, properties not
            // yet copied keep their current values and the caller gets no exception.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // ヘッダ部
                m_windowWidthNode = getAttributeNode(m_rootNode, XML_ATTR_WINDOW_WIDTH);
                // Both size attributes are looked up on the root element itself, not on a child.
                m_windowHeightNode = getAttributeNode(m_rootNode, XML_ATTR_WINDOW_HEIGHT);

                // 設定画面エレメント
                if (m_windowWidthNode == null || m_windowHeightNode == null)
                {
                    // If either attribute is missing, both are reset. For example, a root with
                    // width="900" and no height ends up with width 740 and height 628, because
                    // SetAttribute overwrites the existing width.
                    XmlElement dialogElement = m_rootNode as XmlElement;
                    dialogElement.SetAttribute(XML_ATTR_WINDOW_WIDTH, DEFAULT_DIALOG_WIDTH.ToString(CultureInfo.InvariantCulture));
                    dialogElement.SetAttribute(XML_ATTR_WINDOW_HEIGHT, DEFAULT_DIALOG_HEIGHT.ToString(CultureInfo.InvariantCulture));

                    // Fetched again after SetAttribute, so the cached fields refer to the
                    // attribute nodes that are now in the document.
                    m_windowWidthNode = getAttributeNode(dialogElement, XML_ATTR_WINDOW_WIDTH);
                    m_windowHeightNode = getAttributeNode(dialogElement, XML_ATTR_WINDOW_HEIGHT);
                }

                // 各設定値を取得
                childNodes = m_rootNode.ChildNodes;
                // Children are matched by exact, case-sensitive element name, and unknown names
                // are ignored. For the attribute-caching branches, a later element with the same
                // name overwrites the fields cached from an earlier one.
                foreach (XmlElement childElement in childNodes)
                {
                    try
                    {
                        if (childElement.Name.Equals(XML_NODE_FAX_SEND_INFO))
                        {
                            // 送信情報
                            m_abkFilePathNode = getAttributeNode(childElement, XML_ATTR_ABK_FILE_PATH);

                            // シート選択は新規
                            if (getAttributeNode(childElement, XML_ATTR_SELECT_SHEET_NAME) == null)
                            {
                                // A missing selectSheetName is added with an empty value, so
                                // m_selectSheetNameNode is set whenever a FaxSendInfo element
                                // exists. abkFilePath and addressBookLastSelect get no such
                                // fallback.
                                childElement.SetAttribute(XML_ATTR_SELECT_SHEET_NAME, string.Empty);
                                m_selectSheetNameNode = getAttributeNode(childElement, XML_ATTR_SELECT_SHEET_NAME);
                            }
                            else
                            {
                                m_selectSheetNameNode = getAttributeNode(childElement, XML_ATTR_SELECT_SHEET_NAME);
                            }

                            m_selectSheetNameNode = getAttributeNode(childElement, XML_ATTR_SELECT_SHEET_NAME);
                            m_addressBookLastSelectIndexNode = getAttributeNode(childElement, XML_ATTR_ADDR_BOOK_SELECT);
                        }
                        else if (childElement.Name.Equals(XML_NODE_FAX_COVER_PAGE_INFO))
                        {
                            // カバーページ設定
                            m_templateNameNode = getAttributeNode(childElement, XML_ATTR_COVER_TEMPLATE);
                            // Each of these stays null when its attribute is absent;
                            // setDialogXmlDocumentProperties then leaves the matching property at
                            // its default.
                            m_descriptionMaskNode = getAttributeNode(childElement, XML_ATTR_DESCRIPTION_MASK);
                            m_fromNameNode = getAttributeNode(childElement, XML_ATTR_FROM_NAME);
                            m_fromNumberNode = getAttributeNode(childElement, XML_ATTR_FROM_NUMBER);
                            m_fromCompanyNode = getAttributeNode(childElement, XML_ATTR_FROM_COMPANY);
                            m_fromDepartmentNode = getAttributeNode(childElement, XML_ATTR_FROM_DEPARTMENT);
                            m_commentNode = getAttributeNode(childElement, XML_ATTR_COMMENT);
                        }
                        else if (childElement.Name.Equals(XML_NODE_SEARCH_WORD))
                        {
                            // 検索語
                            m_searchWordNode = childElement;
                        }
                        else if (childElement.Name.Equals(XML_NODE_PREFIX_NUMBER))
                        {
                            // プレフィックス番号
                            m_prefixNumberNode = childElement;
                        }
                        else if (childElement.Name.Equals(XML_NODE_LINE_ID))
                        {
                            // 回線情報
                            string device = childElement.GetAttribute(XML_ATTR_DEVICE);
                            // The text is converted before the device is checked, so bad text
                            // fails even for an entry that would be skipped. For example, 70000
                            // exceeds the Int16 maximum of 32767 and throws OverflowException,
                            // while non-numeric text throws FormatException. The catches below log
                            // both, and no entry is added.
                            Int16 lineId = Convert.ToInt16(childElement.InnerText, CultureInfo.InvariantCulture);
                            // Entries with an empty or missing device are dropped. For a repeated
                            // device, the first LineId wins, because later ones are not added.
                            if (!string.IsNullOrEmpty(device) && !this.SelectedLineTable.ContainsKey(device))
                            {
                                this.SelectedLineTable.Add(device, lineId);
                            }
                        }
                        else if (childElement.Name.Equals(XML_NODE_ADDRESS_LISTVIEW))
                        {
                            // アドレスのリスト情報
                            childNodesChild = childElement.ChildNodes;
                            // Each child is read as a column whatever its element name.
                            // GetAttribute returns an empty string for a missing attribute, and
                            // converting that throws FormatException, which ends this list view's
                            // loop. Columns read before the failure stay in AddressHeaderList.
                            foreach (XmlElement childWork in childNodesChild)
                            {
                                CDtFaxSendSetDialogListViewData data = new CDtFaxSendSetDialogListViewData();
                                data.ColumnName = childWork.GetAttribute(XML_ATTR_LISTVIEW_NAME);
                                data.Width = Convert.ToDouble(childWork.GetAttribute(XML_ATTR_LISTVIEW_WIDTH), CultureInfo.InvariantCulture);
                                data.SortType = Convert.ToInt32(childWork.GetAttribute(XML_ATTR_LISTVIEW_SORTTYPE), CultureInfo.InvariantCulture);

                                AddressHeaderList.Add(data);
                            }
                        }
                        else if (childElement.Name.Equals(XML_NODE_RECIPIENT_LISTVIEW))
                        {
                            // 宛先のリスト情報
                            childNodesChild = childElement.ChildNodes;
                            // Same parsing as for the address list view. Columns are appended to
                            // whatever RecipientHeaderList already holds, since this method does
                            // not clear it.
                            foreach (XmlElement childWork in childNodesChild)
                            {
                                CDtFaxSendSetDialogListViewData data = new CDtFaxSendSetDialogListViewData();
                                data.ColumnName = childWork.GetAttribute(XML_ATTR_LISTVIEW_NAME);
                                data.Width = Convert.ToDouble(childWork.GetAttribute(XML_ATTR_LISTVIEW_WIDTH), CultureInfo.InvariantCulture);
                                data.SortType = Convert.ToInt32(childWork.GetAttribute(XML_ATTR_LISTVIEW_SORTTYPE), CultureInfo.InvariantCulture);

                                RecipientHeaderList.Add(data);
                            }
                        }
                        else if (childElement.Name.Equals(XML_NODE_FAX_CONFIRMATION_INFO))
                        {
                            // 受領通知設定
                            this.m_emailNotifyNode = getAttributeNode(childElement, XML_ATTR_EMAIL_NOTIFY);
                            // Taken from the same element as EmailNotify; either may be null if
                            // the attribute is missing.
                            this.m_emailNotifyTypeNode = getAttributeNode(childElement, XML_ATTR_EMAIL_NOTIFY_TYPE);
                            this.m_emailAddressNode = getAttributeNode(childElement, XML_ATTR_EMAIL_ADDRESS);
                        }
                    }
                    catch (ArgumentException exception)
                    {
                        // Catching here keeps one malformed child from stopping the rest of the
                        // children; the exception is only logged.
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (FormatException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (OverflowException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }

                // 検索語ノードが取得できなかったときは生成
                if (m_searchWordNode == null)
                {
                    // The created SearchWord element is appended at the end of the root with no
                    // text, so SearchWord reads as an empty string and SavePropertyDataToXmlNodes
                    // has an element to write into.
                    XmlElement searchElement = m_rootNode as XmlElement;
                    this.m_searchWordNode = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_SEARCH_WORD);
                    searchElement.AppendChild(this.m_searchWordNode);
                }

                // プレフィックス番号ノードが取得できなかったときは生成
                if (m_prefixNumberNode == null)
                {
                    // Same fallback for PrefixNumber, also appended at the end of the root.
                    XmlElement prefixElement = m_rootNode as XmlElement;
                    this.m_prefixNumberNode = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_PREFIX_NUMBER);
                    prefixElement.AppendChild(this.m_prefixNumberNode);
                }

                // 受領通知ノードが取得できなかったときは生成
                if (m_emailNotifyNode == null)
                {
                    // The condition tests only the EmailNotify attribute. A FaxConfirmationInfo
                    // element that lacks it therefore still gets a new element appended here, and
                    // all three cached fields are taken from the new one.
                    XmlElement faxConfirmationElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_FAX_CONFIRMATION_INFO);
                    faxConfirmationElement.SetAttribute(XML_ATTR_EMAIL_NOTIFY, string.Empty);
                    faxConfirmationElement.SetAttribute(XML_ATTR_EMAIL_NOTIFY_TYPE, string.Empty);
                    faxConfirmationElement.SetAttribute(XML_ATTR_EMAIL_ADDRESS, string.Empty);
                    m_rootNode.AppendChild(faxConfirmationElement);

                    this.m_emailNotifyNode = getAttributeNode(faxConfirmationElement, XML_ATTR_EMAIL_NOTIFY);
                    this.m_emailNotifyTypeNode = getAttributeNode(faxConfirmationElement, XML_ATTR_EMAIL_NOTIFY_TYPE);
                    this.m_emailAddressNode = getAttributeNode(faxConfirmationElement, XML_ATTR_EMAIL_ADDRESS);
                }

                // Runs after every fallback above, so the created nodes feed the properties too.
                // If one copy throws, the outer catch logs it, and the properties after that point
                // keep their previous values.
                setDialogXmlDocumentProperties();
            }
            catch (XmlException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (FormatException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (OverflowException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定ルートノードを作成する
        /// </summary>
        internal void SetNewRootNode()
        {
            // Builds a complete default document in memory. It sets neither the cached node fields
            // nor the properties, so SetInitialNodeData has to follow before the nodes can be
            // saved.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // A new instance replaces any loaded document instead of clearing it, so nothing
                // from an earlier load remains in the tree.
                m_faxSendSetDialogXmlDocument = new XmlDocument();

                // 全設定値のルートノードを生成
                XmlElement newDialogElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_FAX_SEND_DIALOG);
                // The defaults are written as invariant-culture text (740 and 628), which
                // Double.Parse in setDialogXmlDocumentProperties reads back with the same culture.
                newDialogElement.SetAttribute(XML_ATTR_WINDOW_WIDTH, DEFAULT_DIALOG_WIDTH.ToString(CultureInfo.InvariantCulture));
                newDialogElement.SetAttribute(XML_ATTR_WINDOW_HEIGHT, DEFAULT_DIALOG_HEIGHT.ToString(CultureInfo.InvariantCulture));

                // 送信情報
                XmlElement sendElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_FAX_SEND_INFO);
                // All send attributes start empty. setDialogXmlDocumentProperties skips an empty
                // addressBookLastSelect and keeps the property default of 0.
                sendElement.SetAttribute(XML_ATTR_ABK_FILE_PATH, string.Empty);
                sendElement.SetAttribute(XML_ATTR_SELECT_SHEET_NAME, string.Empty);
                sendElement.SetAttribute(XML_ATTR_ADDR_BOOK_SELECT, string.Empty);
                newDialogElement.AppendChild(sendElement);

                // カバーページ設定
                XmlElement coverPageElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_FAX_COVER_PAGE_INFO);
                coverPageElement.SetAttribute(XML_ATTR_COVER_TEMPLATE, string.Empty);
                // An empty descriptionMask likewise leaves FaxDescriptionMask at the value set in
                // initializeProperty.
                coverPageElement.SetAttribute(XML_ATTR_DESCRIPTION_MASK, string.Empty);
                coverPageElement.SetAttribute(XML_ATTR_FROM_NAME, string.Empty);
                coverPageElement.SetAttribute(XML_ATTR_FROM_NUMBER, string.Empty);
                coverPageElement.SetAttribute(XML_ATTR_FROM_COMPANY, string.Empty);
                coverPageElement.SetAttribute(XML_ATTR_FROM_DEPARTMENT, string.Empty);
                coverPageElement.SetAttribute(XML_ATTR_COMMENT, string.Empty);
                newDialogElement.AppendChild(coverPageElement);

                // 検索語
                XmlElement searchWordElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_SEARCH_WORD);
                // Empty text gives an element with no content, and its InnerText reads back as an
                // empty string.
                searchWordElement.InnerText = string.Empty;
                newDialogElement.AppendChild(searchWordElement);

                // プレフィックス番号
                XmlElement prefixNumberElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_PREFIX_NUMBER);
                prefixNumberElement.InnerText = string.Empty;
                newDialogElement.AppendChild(prefixNumberElement);

                // アドレスのリスト情報
                XmlElement addressListViewXml = getNewListViewElement(XML_NODE_ADDRESS_LISTVIEW);
                // Both list views get the same five default columns from getNewListViewElement.
                newDialogElement.AppendChild(addressListViewXml);

                // 宛先のリスト情報
                XmlElement recipientListViewXml = getNewListViewElement(XML_NODE_RECIPIENT_LISTVIEW);
                newDialogElement.AppendChild(recipientListViewXml);

                // 受領通知設定
                XmlElement faxConfirmationElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_FAX_CONFIRMATION_INFO);
                // Appended after the two list views, so it is the last child of the new root.
                faxConfirmationElement.SetAttribute(XML_ATTR_EMAIL_NOTIFY, string.Empty);
                faxConfirmationElement.SetAttribute(XML_ATTR_EMAIL_NOTIFY_TYPE, string.Empty);
                faxConfirmationElement.SetAttribute(XML_ATTR_EMAIL_ADDRESS, string.Empty);
                newDialogElement.AppendChild(faxConfirmationElement);

                // Appending to the empty document makes this element its DocumentElement.
                m_faxSendSetDialogXmlDocument.AppendChild(newDialogElement);
                // Points the root field at the new tree only after it is fully built.
                m_rootNode = newDialogElement;
            }
            catch (XmlException exception)
            {
                // Errors are only logged. Because m_rootNode is assigned last, a failure leaves it
                // at its earlier value.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロパティのデータをXmlNodeに保存する
        /// </summary>
        internal void SavePropertyDataToXmlNodes()
        {
            // Writes through the node fields cached by SetInitialNodeData, which must have run on
            // the current document. Only SearchWord, PrefixNumber and the FaxConfirmationInfo
            // attributes are created there when missing, so the other attributes have to exist in
            // that document. Exceptions are not caught here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Setting Value on a cached attribute node updates the document directly. The
                // invariant culture keeps the decimal separator a period.
                m_windowWidthNode.Value = this.WindowWidth.ToString(CultureInfo.InvariantCulture);
                m_windowHeightNode.Value = this.WindowHeight.ToString(CultureInfo.InvariantCulture);

                m_abkFilePathNode.Value = this.AbkFilePath;
                m_selectSheetNameNode.Value = this.SelectSheetName;
                // Numbers are written as invariant-culture text, matching the Convert calls that
                // read them back in setDialogXmlDocumentProperties.
                m_addressBookLastSelectIndexNode.Value = this.AddressBookLastSelectIndex.ToString(CultureInfo.InvariantCulture);

                m_templateNameNode.Value = this.TemplateName;
                m_descriptionMaskNode.Value = this.FaxDescriptionMask.ToString(CultureInfo.InvariantCulture);
                m_fromNameNode.Value = this.FromName;
                m_fromNumberNode.Value = this.FromNumber;
                m_fromCompanyNode.Value = this.FromCompany;
                m_fromDepartmentNode.Value = this.FromDepartment;
                m_commentNode.Value = this.Comment;
                // These two are elements, so their text is set through InnerText rather than
                // Value.
                m_searchWordNode.InnerText = this.SearchWord;
                m_prefixNumberNode.InnerText = this.PrefixNumber;

                XmlElement rootEle = m_rootNode as XmlElement;
                // GetElementsByTagName searches all descendants of the root and returns a live
                // list.
                XmlNodeList nodes = rootEle.GetElementsByTagName(XML_NODE_LINE_ID);
                // Walking from the last index down keeps the remaining indexes valid while the
                // live list shrinks; a forward loop would skip every other node.
                for (int i = nodes.Count-1; i >= 0; i--)
                {
                    rootEle.RemoveChild(nodes.Item(i));
                }
 
                // One LineId element is appended at the end of the root for each device in the
                // table; an empty table leaves none.
                foreach (string key in this.SelectedLineTable.Keys)
                {
                    XmlElement lineIdNode = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_LINE_ID);

                    Int16 lineId = 0;
                    // The key comes from Keys, so the lookup always succeeds and the 0 default is
                    // not used.
                    this.SelectedLineTable.TryGetValue(key, out lineId);

                    lineIdNode.SetAttribute(XML_ATTR_DEVICE, key);
                    lineIdNode.InnerText = lineId.ToString(CultureInfo.InvariantCulture);
                    rootEle.AppendChild(lineIdNode);
                }

                // アドレスのリスト情報を保存する
                saveListViewNode(XML_NODE_ADDRESS_LISTVIEW, AddressHeaderList);

                // 宛先のリスト情報を保存する
                saveListViewNode(XML_NODE_RECIPIENT_LISTVIEW, RecipientHeaderList);

                // 受領通知設定
                this.m_emailNotifyNode.Value = this.EmailNotify.ToString(CultureInfo.InvariantCulture);
                // Written as invariant-culture text, like the other numbers, and read back with
                // Convert.ToInt32.
                this.m_emailNotifyTypeNode.Value = this.EmailNotifyType.ToString(CultureInfo.InvariantCulture);
                this.m_emailAddressNode.Value = this.EmailAddress;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ウィンドウに設定されているXml文書をXmlファイルに保存する
        /// </summary>
        /// <param name="i_xmlFilePath">Xml文書を保存ファイルパス</param>
        internal void SaveWindowXmlDocument(string i_xmlFilePath)
        {
            // Writes the document as it stands, so property changes reach the file only if
            // SavePropertyDataToXmlNodes ran before this. Exceptions from the accessor are not
            // caught here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtXmlFileAccess accessor = new CDtXmlFileAccess();
                accessor.SaveXmlFile(m_faxSendSetDialogXmlDocument, i_xmlFilePath, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ウィンドウに設定されているXml文書から設定用ドキュメントのプロパティをセットする
        /// </summary>
        private void setDialogXmlDocumentProperties()
        {
            // Copies each cached node into its property and skips null nodes, so the property
            // keeps its earlier value. Both size nodes must be present for either of them to be
            // read.
            if (m_windowWidthNode != null && m_windowHeightNode != null)
            {
                // Text that is not a number, an empty value included, throws FormatException, and
                // the catch in SetInitialNodeData logs it.
                this.WindowWidth = Double.Parse(m_windowWidthNode.Value, CultureInfo.InvariantCulture);
                this.WindowHeight = Double.Parse(m_windowHeightNode.Value, CultureInfo.InvariantCulture);
            }

            if (m_abkFilePathNode != null)
            {
                this.AbkFilePath = m_abkFilePathNode.Value;
            }

            if (m_selectSheetNameNode != null)
            {
                this.SelectSheetName = m_selectSheetNameNode.Value;
            }

            // The empty check lets an empty attribute, as built by SetNewRootNode, keep the
            // default 0 instead of failing in Convert.ToInt32.
            if (m_addressBookLastSelectIndexNode != null && !string.IsNullOrEmpty(m_addressBookLastSelectIndexNode.Value))
            {
                this.AddressBookLastSelectIndex = Convert.ToInt32(m_addressBookLastSelectIndexNode.Value, CultureInfo.InvariantCulture);
            }

            if (m_templateNameNode != null)
            {
                this.TemplateName = m_templateNameNode.Value;
            }

            // Same empty check, so the initial mask survives an empty descriptionMask.
            if (m_descriptionMaskNode != null && !string.IsNullOrEmpty(m_descriptionMaskNode.Value))
            {
                this.FaxDescriptionMask = Convert.ToUInt32(m_descriptionMaskNode.Value, CultureInfo.InvariantCulture);
            }

            if (m_fromNameNode != null)
            {
                this.FromName = m_fromNameNode.Value;
            }

            if (m_fromNumberNode != null)
            {
                this.FromNumber = m_fromNumberNode.Value;
            }

            if (m_fromCompanyNode != null)
            {
                this.FromCompany = m_fromCompanyNode.Value;
            }

            if (m_fromDepartmentNode != null)
            {
                this.FromDepartment = m_fromDepartmentNode.Value;
            }

            if (m_commentNode != null)
            {
                this.Comment = m_commentNode.Value;
            }
            
            // The InnerText of an element with no content is an empty string, not null.
            if (m_searchWordNode != null)
            {
                this.SearchWord = m_searchWordNode.InnerText;
            }

            if (m_prefixNumberNode != null)
            {
                this.PrefixNumber = m_prefixNumberNode.InnerText;
            }

            if (this.m_emailNotifyNode != null)
            {
                // Convert.ToBoolean accepts True or False in any letter case. Any other text,
                // empty included, throws FormatException, which ends this method before the
                // remaining copies.
                this.EmailNotify = Convert.ToBoolean(m_emailNotifyNode.Value, CultureInfo.InvariantCulture);
            }

            if (this.m_emailNotifyTypeNode != null)
            {
                // Parsed as a 32-bit integer with the invariant culture.
                this.EmailNotifyType = Convert.ToInt32(m_emailNotifyTypeNode.Value, CultureInfo.InvariantCulture);
            }

            if (this.m_emailAddressNode != null)
            {
                this.EmailAddress = m_emailAddressNode.Value;
            }
        }


        /// <summary>
        /// リストビューの項目情報のノードを保存する
        /// </summary>
        /// <param name="i_targetTagName">保存するルートノード</param>
        /// <param name="list">ビューの項目情報リスト</param>
        private void saveListViewNode(string i_targetTagName, IList<CDtFaxSendSetDialogListViewData> list)
        {   
            // Rebuilds one list view element from the list. Existing elements with that tag are
            // emptied, the first one is reused or a new one is created, one ColumnInfo child is
            // added per item, and the element is moved to the end of the root.
            XmlElement rootEle = m_rootNode as XmlElement;
            XmlNodeList nodes = rootEle.GetElementsByTagName(i_targetTagName);

            // 既に存在するノードは消す
            if (nodes.Count > 0)
            {
                foreach (XmlNode node in nodes)
                {
                    // RemoveAll drops both the children and the attributes of each match but
                    // leaves the element in place. The live list therefore keeps its count and
                    // nodes[0] below stays valid, while matches after the first remain as empty
                    // elements.
                    node.RemoveAll();
                }
            }

            XmlNode newNode = null;
            if (nodes.Count > 0)
            {
                newNode = nodes[0];
            }
            else
            { 
                // Created only when the document has no element with that tag, and it joins the
                // tree with the append at the end.
                newNode = m_faxSendSetDialogXmlDocument.CreateNode(XmlNodeType.Element, i_targetTagName, null);
            }

            // An empty list gives an element with no ColumnInfo children.
            foreach (CDtFaxSendSetDialogListViewData data in list)
            {
                // Built attribute by attribute; the result has the same shape as what
                // getColumnInfoElement produces with SetAttribute.
                XmlElement dataElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_COLUMNINFO);
                
                XmlAttribute nameAttribute = m_faxSendSetDialogXmlDocument.CreateAttribute(XML_ATTR_LISTVIEW_NAME);
                nameAttribute.Value = data.ColumnName;

                XmlAttribute widthAttribute = m_faxSendSetDialogXmlDocument.CreateAttribute(XML_ATTR_LISTVIEW_WIDTH);
                // Width and sort type are written as invariant-culture text, so SetInitialNodeData
                // reads them back with the same culture.
                widthAttribute.Value = data.Width.ToString(CultureInfo.InvariantCulture);

                XmlAttribute sortTypeAttribute = m_faxSendSetDialogXmlDocument.CreateAttribute(XML_ATTR_LISTVIEW_SORTTYPE);
                sortTypeAttribute.Value = data.SortType.ToString(CultureInfo.InvariantCulture);

                dataElement.Attributes.Append(nameAttribute);
                dataElement.Attributes.Append(widthAttribute);
                dataElement.Attributes.Append(sortTypeAttribute);

                newNode.AppendChild(dataElement);
            }

            // AppendChild on a node already in the tree first removes it from its old position, so
            // a reused element moves to the end of the root's children. Since the address list is
            // saved before the recipient list, the recipient element ends up last.
            rootEle.AppendChild(newNode);
        }

        /// <summary>
        /// 属性ノードを取得する
        /// </summary>
        /// <param name="i_rootNode">親ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>属性ノード</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            // GetNamedItem returns the attribute node itself, or null when the element has no
            // attribute of that name. Callers keep this node so that setting its Value later edits
            // the document.
            XmlNode retAttributeNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);

            if (retAttributeNode == null)
            {
                return null;
            }
            else
            {
                return retAttributeNode;
            }
        }
        
        /// <summary>
        /// プロパティ初期化処理
        /// </summary>
        private void initializeProperty()
        {
            // Sets the values that properties keep when SetInitialNodeData finds no usable node
            // for them. SearchWord, PrefixNumber and EmailAddress are not set here, so they stay
            // null, and EmailNotify stays false until copied from the document.
            this.WindowWidth = CDtFaxSendSetDialogXmlDocument.DEFAULT_DIALOG_WIDTH;
            this.WindowHeight = CDtFaxSendSetDialogXmlDocument.DEFAULT_DIALOG_HEIGHT;
            this.AbkFilePath = string.Empty;
            this.SelectSheetName = string.Empty;
            this.AddressBookLastSelectIndex = 0;
            this.TemplateName = string.Empty;
            // This mask stays in use until a non-empty descriptionMask attribute is read.
            this.FaxDescriptionMask = 511;
            this.FromName = string.Empty;
            this.FromNumber = string.Empty;
            this.FromCompany = string.Empty;
            this.FromDepartment = string.Empty;
            this.Comment = string.Empty;

            // Fresh collections are created only here; SetInitialNodeData adds to them without
            // clearing.
            this.SelectedLineTable = new Dictionary<string, Int16>();
            this.AddressHeaderList = new List<CDtFaxSendSetDialogListViewData>();
            this.RecipientHeaderList = new List<CDtFaxSendSetDialogListViewData>();
        }
        
        /// <summary>
        /// 新しいリストビューのXml要素を取得する
        /// </summary>
        /// <param name="i_listViewNodeName">新しいリストビューノード名</param>
        /// <returns>リストビューのXml要素</returns>
        private XmlElement getNewListViewElement(string i_listViewNodeName)
        {
            // A new list view element gets five default columns in this order. The first three are
            // 110 wide and the last two 100 wide, all with sort type 0, given as text because they
            // are stored as attributes.
            XmlElement newListViewElement = m_faxSendSetDialogXmlDocument.CreateElement(i_listViewNodeName);

            // 送信先の名称
            XmlElement columnInfoElement1 = getColumnInfoElement("DisplayName", "110", "0");
            newListViewElement.AppendChild(columnInfoElement1);

            // FAX番号
            XmlElement columnInfoElement2 = getColumnInfoElement("FaxNumber", "110", "0");
            newListViewElement.AppendChild(columnInfoElement2);

            // 通信モード
            XmlElement columnInfoElement3 = getColumnInfoElement("CommunicationMode", "110", "0");
            newListViewElement.AppendChild(columnInfoElement3);

            // 会社
            XmlElement columnInfoElement4 = getColumnInfoElement("CompanyName", "100", "0");
            newListViewElement.AppendChild(columnInfoElement4);

            // 部署
            XmlElement columnInfoElement5 = getColumnInfoElement("DepartmentName", "100", "0");
            newListViewElement.AppendChild(columnInfoElement5);

            return newListViewElement;
        }

        /// <summary>
        /// リストビュー情報のXml要素を取得する
        /// </summary>
        /// <param name="i_name">名前</param>
        /// <param name="i_width">幅</param>
        /// <param name="i_sortType">ソートタイプ</param>
        /// <returns>列情報のXml要素</returns>
        private XmlElement getColumnInfoElement(string i_name, string i_width, string i_sortType)
        {
            XmlElement newElement = m_faxSendSetDialogXmlDocument.CreateElement(XML_NODE_COLUMNINFO);
            newElement.SetAttribute(XML_ATTR_LISTVIEW_NAME, i_name);
            newElement.SetAttribute(XML_ATTR_LISTVIEW_WIDTH, i_width);
            newElement.SetAttribute(XML_ATTR_LISTVIEW_SORTTYPE, i_sortType);

            return newElement;
        }
        #endregion
    }
}
