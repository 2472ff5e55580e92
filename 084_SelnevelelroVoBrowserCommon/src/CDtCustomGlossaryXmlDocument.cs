/*
 * Loads a glossary XML file into a dictionary keyed by application ID. The file's root must be
 * CustomGlossary, and each DocumentToSend child becomes a CDtCustomGlossaryData holding its dialog
 * and input-name labels; a child with no ID element is stored under the key "All".
 * GetCustomGlossaryData looks up one ID and falls back to the "All" entry. GetCustomGlossaryNode
 * rebuilds a CustomGlossary element from the "All" entry plus the requested IDs. The dictionary is
 * the only shared state, so SetInitialUserNodeData must run first for either lookup to find
 * anything. Load errors are logged, not thrown, and any entries added before the failure are kept.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// カスタム用語Xmlファイルを取り扱うクラス。
    /// </summary>
    public class CDtCustomGlossaryXmlDocument
    {
        
        #region メンバ変数

        /// <summary>
        /// カスタム用語辞書の宣言。
        /// </summary>
        private Dictionary<string, CDtCustomGlossaryData> m_documentToSendDictionary;

       #endregion メンバ変数

        #region Contst

        /// <summary>
        /// XMLファイルのルートノード
        /// </summary>
        private const string XMLNODE_ROOT = "CustomGlossary";

        /// <summary>
        /// XMLファイルのDocumentToSendノード
        /// </summary>
        private const string XMLNODE_DOCUMENTTOSENT = "DocumentToSend";

        /// <summary>
        /// XMLファイルの対象アプリケーションノード
        /// </summary>
        public const string XMLNODE_ID = "ID";

        /// <summary>
        /// XMLファイルのダイアログラベルの値ノード
        /// </summary>
        private const string XMLNODE_DIALOGLABEL = "DialogLabel";

        /// <summary>
        /// XMLファイルの入力名ラベルの値ノード
        /// </summary>
        private const string XMLNODE_INPUTNAMELABEL = "InputNameLabel";

        /// <summary>
        /// 共通の制御ファイルにより制御されるアプリケーションID
        /// </summary>
        private const string KEY_ALL = "All";

        /// <summary>
        /// メッセージ　制御ファイルフォーマットエラー
        /// </summary>
        public const string MESSAGE_XML_FILE_ERROR = "指定されたXMLファイルの内容が不正です。詳細：{0}";

        #endregion // Contst

        #region Constructor
        /// <summary>
        /// CDtCustomGlossaryXmlDocumentクラスの新しいインスタンスを初期化します。。
        /// </summary>
        public CDtCustomGlossaryXmlDocument()
        {
            // Starts empty, so both lookups return null until a file has been loaded.
            m_documentToSendDictionary = new Dictionary<string, CDtCustomGlossaryData>();
        }

        #endregion Constructor

        #region "メソッド"

        /// <summary>
        /// ユーザーカスタム用語初期化メソッド。
        /// </summary>
        /// <param name="i_path">ファイルのパス</param>
        public void SetInitialUserNodeData(string i_path)
        {
            // Any failure inside is logged and swallowed, so callers get no exception from a bad
            // or missing file.
            setInitialNodeData(i_path);
        }

         /// <summary>
        /// カスタム用語情報を取得する関数。
        /// </summary>
        /// <param name="i_id">アプリケーションID</param>
        /// <returns>カスタム用語情報のデータ</returns>
        public CDtCustomGlossaryData GetCustomGlossaryData(string i_id)
        {
            //返却用
            CDtCustomGlossaryData data = null;

            //
            // Null、空文字列検査
            //
            if (m_documentToSendDictionary != null && (!String.IsNullOrEmpty(i_id)))
            {
                //
                // 指定のIDをキーに持つのが存在するとき
                //
                if (m_documentToSendDictionary.ContainsKey(i_id))
                {
                    // An exact ID match takes precedence over the shared entry. Example: with keys
                    // "All" and "A1", asking for "A1" returns the "A1" labels, while "B2" falls
                    // through to "All".
                    data = m_documentToSendDictionary[i_id];
                }
                //
                // 共通の制御メッセージ
                //
                else if (m_documentToSendDictionary.ContainsKey(KEY_ALL))
                {
                    // A null or empty ID skips both branches, so it returns null even when an
                    // "All" entry exists.
                    data = m_documentToSendDictionary[KEY_ALL];
                }
            }

            //
            // カスタム用語情報を返却する。
            //
            return data;
        }

        /// <summary>
        /// カスタム用語情報のノードを作成する関数。
        /// </summary>
        /// <param name="i_idList">対象のアプリケーションIDのリスト</param>
        /// <returns>作成したノード</returns>
        public IXPathNavigable GetCustomGlossaryNode(
            IEnumerable<string> i_idList)
        {
            // This check runs before the empty-dictionary test, so a null list throws even when
            // nothing has been loaded.
            if (i_idList == null)
            {
                throw new ArgumentNullException("i_idList");
            }
            XmlNode node = null;

            // With nothing loaded the result is null rather than an empty CustomGlossary element.
            if (m_documentToSendDictionary.Count == 0)
            {
                return node;
            }
            XmlDocument doc = new XmlDocument();
            // The element belongs to a fresh document but is never appended to it, so the caller
            // receives a detached node.
            node = doc.CreateNode(XmlNodeType.Element, XMLNODE_ROOT, null);
            // The shared entry is written first, so it always precedes the ID-specific entries in
            // the output.
            if (m_documentToSendDictionary.ContainsKey(KEY_ALL))
            {
                XmlNode copyNode = createDocumentSendNode(doc, KEY_ALL, m_documentToSendDictionary[KEY_ALL]);
                if (copyNode != null)
                {
                    node.AppendChild(copyNode);
                }
            }
            // Output follows the list's order, and IDs not in the dictionary are skipped. A
            // repeated ID, or "All" appearing in the list, produces another copy of the same
            // entry.
            foreach (string id in i_idList)
            {
                if (m_documentToSendDictionary.ContainsKey(id))
                {
                    XmlNode copyNode = createDocumentSendNode(doc, id, m_documentToSendDictionary[id]);
                    if (copyNode != null)
                    {
                        node.AppendChild(copyNode);
                    }
                }
            }
            return node;
        }
        #endregion "メソッド"

        #region privateメソッド

        /// <summary>
        /// カスタム用語情報を初期化する関数。
        /// </summary>
        /// <param name="i_path">制御ファイルのパス</param>
        private void setInitialNodeData(string i_path)
        {
            // The outer catch logs every exception, including the FormatException below, and does
            // not rethrow. The finally block still writes the function-end log on every exit,
            // including the early return.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"));

                XmlDocument xmlDocument = new XmlDocument();
                
                // The file is read only while the dictionary is empty. If entries are already
                // present, xmlDocument stays empty, its root is null, and the check below throws;
                // that exception is logged, so a second load adds nothing.
                if (m_documentToSendDictionary.Count == 0 && string.IsNullOrEmpty(i_path) == false)
                {
                    CDtXmlFileAccess.Load(ref xmlDocument, i_path);
                }
                else if (m_documentToSendDictionary.Count == 0 && string.IsNullOrEmpty(i_path) == true)
                {
                    // An empty path with nothing loaded is a silent no-op, and the dictionary
                    // stays empty.
                    return;
                }

                // DocumentElement is null for a document that was never loaded, which is the case
                // reached when the dictionary already had entries.
                XmlNode rootNode = xmlDocument.DocumentElement;


                // The root name comparison is exact and case-sensitive, so a root named
                // "customglossary" is rejected.
                if ((rootNode == null) || (!rootNode.Name.Equals(XMLNODE_ROOT)))
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, CDtCustomGlossaryXmlDocument.MESSAGE_XML_FILE_ERROR,  "RootNode don't exist."));
                }

                // Only direct children named DocumentToSend are read. Any other child of the root
                // is ignored.
                foreach (XmlNode node in rootNode.ChildNodes)
                {
                    if (XMLNODE_DOCUMENTTOSENT.Equals(node.Name))
                    {
                        // Each of the three values is read in its own try block, so an XPath
                        // failure on one value does not prevent reading the others.
                        string id;
                        try
                        {
                            // SelectSingleNode with a bare name looks only at the first child
                            // element with that name. Any further ID elements are ignored.
                            XmlNode xNode = node.SelectSingleNode(XMLNODE_ID);
                            if (xNode != null)
                            {
                                id = xNode.InnerText;
                            }
                            else
                            {
                                // A missing ID element marks the entry as the shared fallback.
                                // createDocumentSendNode omits the ID element again for this key,
                                // so the mapping round-trips.
                                id = KEY_ALL;
                            }
                        }
                        catch (XPathException e)
                        {
                            // A null ID makes the entry fail the check below, so it is dropped
                            // after the error is logged.
                            id = null;
                            CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "XPathException:TagName={0}", XMLNODE_ID);
                            CDtDefines.Logger.LogErrorException(e);
                        }

                        string dialogLabel;
                        try
                        {
                            XmlNode xNode = node.SelectSingleNode(XMLNODE_DIALOGLABEL);
                            if (xNode != null)
                            {
                                dialogLabel = xNode.InnerText;
                            }
                            else
                            {
                                // A missing label element leaves the label null. The data class
                                // also reports blank labels as null, so both cases look the same
                                // to callers.
                                dialogLabel = null;
                            }
                        }
                        catch (XPathException e)
                        {
                            dialogLabel = null;
                            CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "XPathException:TagName={0}", XMLNODE_DIALOGLABEL);

                            CDtDefines.Logger.LogErrorException(e);
                        }

                        string inputNameLabel;
                        try
                        {
                            XmlNode xNode = node.SelectSingleNode(XMLNODE_INPUTNAMELABEL);
                            if (xNode != null)
                            {
                                inputNameLabel = xNode.InnerText;
                            }
                            else
                            {
                                inputNameLabel = null;
                            }
                        }
                        catch (XPathException e)
                        {
                            inputNameLabel = null;
                            CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "XPathException:TagName={0}", XMLNODE_INPUTNAMELABEL);
                            CDtDefines.Logger.LogErrorException(e);
                        }

                        // An empty or whitespace-only ID element is skipped, and for duplicate IDs
                        // the first one in the file wins. Example: two entries with ID "A1" keep
                        // only the first one's labels.
                        if ((string.IsNullOrWhiteSpace(id) == false) &&
                            (m_documentToSendDictionary.ContainsKey(id) == false))
                        {
                            CDtCustomGlossaryData faxInputFilterData = new CDtCustomGlossaryData(dialogLabel, inputNameLabel);
                            m_documentToSendDictionary.Add(id, faxInputFilterData);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The exception is not rethrown, so entries added before the failure stay in the
                // dictionary and are served by the lookups.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"));
            }
        }

         /// <summary>
        /// 送付制御ファイルに出力するノードを作成する
        /// </summary>
        /// <param name="io_doc">ドキュメントオブジェクト</param>
        /// <param name="i_id">アプリケーションID</param>
        /// <param name="i_data">Nodeに入るデータ</param>
        /// <returns>入力制御ノード</returns>
        private static XmlNode createDocumentSendNode(XmlDocument io_doc, string i_id, CDtCustomGlossaryData i_data)
        {
            // Null is returned for a null document, a blank ID or null data. Both callers check
            // for null and skip appending.
            XmlNode node = null;
            if (io_doc != null && string.IsNullOrWhiteSpace(i_id) == false && i_data != null)
            {
                // The element is created by io_doc but left unattached; the caller appends it
                // under the CustomGlossary node.
                node = io_doc.CreateElement(XMLNODE_DOCUMENTTOSENT);
                // The "All" entry is written without an ID element, which is the same form the
                // loader maps back to "All".
                if (KEY_ALL.Equals(i_id) == false)
                {
                    XmlNode idNode = io_doc.CreateNode(XmlNodeType.Element, XMLNODE_ID, null);
                    idNode.InnerText = i_id;
                    node.AppendChild(idNode);
                }
                XmlNode dialogLabelNode = io_doc.CreateNode(XmlNodeType.Element, XMLNODE_DIALOGLABEL, null);
                // The value comes from the getter, so a blank stored label is written as null text
                // rather than the original whitespace.
                dialogLabelNode.InnerText = i_data.DialogLabel;
                node.AppendChild(dialogLabelNode);
                XmlNode inputNameLabelNode = io_doc.CreateNode(XmlNodeType.Element, XMLNODE_INPUTNAMELABEL, null);
                inputNameLabelNode.InnerText = i_data.InputNamaLabel;
                node.AppendChild(inputNameLabelNode);
            }
            return node;
        }


        #endregion privateメソッド
    }

}
