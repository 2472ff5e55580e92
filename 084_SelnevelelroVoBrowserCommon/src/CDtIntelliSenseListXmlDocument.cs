/*
 * Keeps a list of suggestion strings and an enabled flag, loaded from and saved to an XML file.
 * The file has an IntelliSense root holding one IntelliSenseInfo element with an IsValid attribute
 * and one IntelliSenseList of Item elements, whose data attribute holds each value. Loading trims
 * values and drops empty and duplicate ones, then replaces the flag and list only after the whole
 * file has parsed, so any failure is logged and the previous state is kept. SetIntelliSenseList
 * caps the list at 500 by dropping entries from the front. Saving writes the current flag and list
 * back, and logs errors instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary> 
    ///  インテリセンス情報を管理するためのクラス 
    /// </summary> 
    public class CDtIntelliSenseListXmlDocument
    {

        #region メンバ変数

        /// <summary>
        /// インテリセンス情報の有効性
        /// </summary>
        private bool m_isIntelliSenseValid;

        /// <summary> 
        /// インテリセンス情報
        /// </summary>
        private List<string> m_intelliSenseList;
        #endregion // メンバ変数

        #region Constansタグ

        /// <summary>
        /// ルートノード
        /// </summary>
        private const string XMLNODE_ROOT = "IntelliSense";

        /// <summary>
        /// インテリセンス情報を色は以下後のノード
        /// </summary>
        private const string XMLNODE_INTELLISENSE = "IntelliSenseInfo";

        /// <summary>
        /// インテリセンス情報が有効なのか判別するためのAttribute.
        /// </summary>
        private const string XMLNODE_ISVALID = "IsValid";

        /// <summary>
        /// インテリセンス選択肢値リストノード
        /// </summary>
        private const string XMLNODE_INTELLISENSELIST = "IntelliSenseList";

        /// <summary>
        /// インテリセンス情報を管理するためのノード
        /// </summary>
        private const string XMLNODE_ITEM = "Item";

        /// <summary>
        /// インテリセンス情報の値のAttribute
        /// </summary>
        private const string XMLNODE_DATA = "data";
        #endregion //Constansタグ

        #region 定義場合エラー用Message

        /// <summary>
        /// XMLファイルの構文エラーメッセージ
        /// </summary>
        public const string MESSAGE_XML_FILE_ERROR = "指定されたXMLファイルの内容が不正です。詳細：{0}";
       #endregion //定義場合エラー用Message

        #region Constructor

        /// <summary>
        /// CDtIntelliSenseListXmlDocumentクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtIntelliSenseListXmlDocument()
        {
            // These defaults, enabled with an empty list, remain in effect when no file is loaded
            // or loading fails.
            m_isIntelliSenseValid = true;
            m_intelliSenseList = new List<string>();
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// インテリセンスリストの表示が有効か無効かを知るためのプロパティ。
        /// </summary>
        public bool IsIntelliSenseValid
        {
            get
            {
                // The flag is not applied to the list here; it is only stored and written on save.
                return m_isIntelliSenseValid;
            }
            set
            {
                m_isIntelliSenseValid = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// インテリセンス設定メソッド
        /// </summary>
        /// <param name="i_list">インテリセンス値のリスト</param>
        public void SetIntelliSenseList(IList<string> i_list)
        {
            // The caller's List<string> instance is kept by reference. Trimming below therefore
            // also shortens the caller's list, and later changes by the caller show up here.
            m_intelliSenseList = i_list as List<string>;

            // The oldest entries are at the front. Example: with 520 items, RemoveRange(0, 20)
            // removes the first 20 and keeps the last 500.
            if (m_intelliSenseList.Count > 500)
            {
                m_intelliSenseList.RemoveRange(0, m_intelliSenseList.Count - 500);
            }
        }

        /// <summary>
        /// インテリセンスの値を返却する処理
        /// </summary>
        /// <returns>インテリセンスのリスト</returns>
        public IList<string> GetIntelliSenseList()
        {
            // The stored list itself is returned, so changes made through it alter what the next
            // save writes.
            return m_intelliSenseList;
        }

        /// <summary>
        /// ユーザーインテリセンス情報初期化メソッド。
        /// </summary>
        /// <param name="i_path">ファイルのパス xmlファイルのパスを指定する</param>
        public void SetInitialUserNodeData(string i_path)
        {
            // Failures inside are logged and swallowed, so the caller cannot tell a failed load
            // from a successful one.
            setInitialNodeData(i_path);
        }

        /// <summary>
        /// 外部XMLファイルにインテリセンスリストの値を保存する処理
        /// </summary>
        /// <param name="i_xmlFilePath">Xmlファイルのパス</param>
        public void SaveIntelliSenseListXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SaveIntelliSenseListXmlDocument"));

                //インテリセンスのデータを保存する
                SaveXmlDocument(i_xmlFilePath);

            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so a failed save is invisible to the
                // caller.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SaveIntelliSenseListXmlDocument"));
            }
        }
        #endregion

       #region privateメソッド

        /// <summary>
        /// インテリセンス情報を初期化する関数。
        /// </summary>
        /// <param name="i_path">制御ファイルのパス</param>
        private void setInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setInitialNodeData"));
                
                XmlDocument xmlDocument = new XmlDocument();

                //i_pathが空文字の場合何もしない。
                if (string.IsNullOrEmpty(i_path))
                {
                    // A null or empty path leaves the current flag and list untouched, and the
                    // finally block still writes the end log.
                    return;
                }

                //i_pathが空文字では無い場合xmlファイルを読みだす。
                CDtXmlFileAccess.Load(ref xmlDocument, i_path);

                XmlNode rootNode = xmlDocument.DocumentElement;


                // The root name must be exactly "IntelliSense", including case, or a
                // FormatException is thrown and logged.
                if ((rootNode == null) || (rootNode.Name.Equals(XMLNODE_ROOT) == false))
                {
                    throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, CDtIntelliSenseListXmlDocument.MESSAGE_XML_FILE_ERROR, "RootNode don't exist."));
                }

                //IntelliSenseInfo Nodeが1以外の数だと場合エラーを投げる。
                XmlNodeList intelliNodeList = rootNode.SelectNodes(XMLNODE_INTELLISENSE);
                // Exactly one IntelliSenseInfo child is required. Zero or several aborts the load.
                if (intelliNodeList.Count != 1)
                {
                    throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, CDtIntelliSenseListXmlDocument.MESSAGE_XML_FILE_ERROR, "IntelliSenseInfo Node Count isn't 1."));
                }

                //IsValid　属性を取得する。
                string isValid = intelliNodeList[0].Attributes.GetNamedItem(XMLNODE_ISVALID).Value;
                bool isValidBool = true;
                // Only "true" in any case enables the list. Any other text, for example "yes" or
                // "1", disables it.
                if (isValid.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    isValidBool = true;
                }
                else
                {
                    isValidBool = false;
                }

                //IntelliSenseList tag を読込む。
                XmlNodeList intelliSenseListNodeList = rootNode.SelectNodes(XMLNODE_INTELLISENSELIST);
                // Exactly one IntelliSenseList child is required, checked in the same way as
                // IntelliSenseInfo.
                if (intelliSenseListNodeList.Count != 1)
                {
                    throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, CDtIntelliSenseListXmlDocument.MESSAGE_XML_FILE_ERROR, "IntelliSenseList Node Count isn't 1."));
                }

                // The values are collected in a local list, so a failure partway through leaves
                // the stored list unchanged.
                List<string> list = new List<string>();

                //IntelliSenseList tag　の下のItemのデータを取得する。
                foreach (XmlNode intellieNode in intelliSenseListNodeList[0].SelectNodes(XMLNODE_ITEM))
                {
                    XmlNode dataNode = intellieNode.Attributes.GetNamedItem(XMLNODE_DATA);

                    //データがなかった場合例外を投げる。
                    if (dataNode == null)
                    {
                        // A single Item without a data attribute aborts the whole load, not just
                        // that item.
                        throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, CDtIntelliSenseListXmlDocument.MESSAGE_XML_FILE_ERROR, "Data Attribute don't exist."));
                    }

                    string data = dataNode.Value;
                    // Trimming happens before the duplicate test. Example: " abc " and "abc"
                    // produce one entry, "abc". The comparison is case-sensitive, so "ABC" is kept
                    // as a separate entry.
                    data = data.Trim();
                    if (!string.IsNullOrEmpty(data) && !list.Contains(data))
                    {
                        //Nodeのデータを読みこんだら、Listに読み込んだ値を登録する。
                        list.Add(data);
                    }
                }

                //プロパティにはLoadしたデータを入れる
                m_isIntelliSenseValid = isValidBool;
                // No 500-item cap is applied here, so a loaded list can exceed 500 until
                // SetIntelliSenseList is called.
                m_intelliSenseList = list;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setInitialNodeData"));
            }
        }

         /// <summary>
        /// 外部XMLファイルにインテリセンス情報を保存する処理
        /// </summary>
        /// <param name="i_xmlFilePath">XMLファイルのパス</param>
        private void SaveXmlDocument(string i_xmlFilePath)
        {
            // A fresh document is built on each save, so the file's previous contents are not
            // merged in.
            XmlDocument doc = new XmlDocument();

            //ルートノードの作成
            XmlNode root = doc.CreateElement(XMLNODE_ROOT);
            doc.AppendChild(root);

            //IntelliSenseInfoのノードとAttributeを作成する。
            XmlNode intelliSenseInfoNode = doc.CreateNode(XmlNodeType.Element, XMLNODE_INTELLISENSE, null);
            XmlAttribute isValidAttribute = doc.CreateAttribute(XMLNODE_ISVALID);
            // bool.ToString writes "True" or "False"; the case-insensitive comparison on load
            // reads "True" back as enabled.
            isValidAttribute.Value = m_isIntelliSenseValid.ToString();
            intelliSenseInfoNode.Attributes.Append(isValidAttribute);
            root.AppendChild(intelliSenseInfoNode);

            //IntelliSenseListのノードを作成する。
            XmlNode intelliSenseListNode = doc.CreateNode(XmlNodeType.Element, XMLNODE_INTELLISENSELIST, null);

            //Listの各値をXmlに出力する。
            foreach (string intellisense in m_intelliSenseList)
            {
                //IntelliSenseListのノードとAttributeを作成する。
                XmlNode itemNode = doc.CreateNode(XmlNodeType.Element, XMLNODE_ITEM, null);

                XmlAttribute dataAttribute = doc.CreateAttribute(XMLNODE_DATA);
                // Values are written in list order as stored; surrounding spaces are removed only
                // when the file is loaded again.
                dataAttribute.Value = intellisense;
                itemNode.Attributes.Append(dataAttribute);

                // Each Item is added to IntelliSenseList before that element is attached under the
                // root.
                intelliSenseListNode.AppendChild(itemNode);
            }

            //RootNodeにAppendする。
            root.AppendChild(intelliSenseListNode);

            // Xmlドキュメントを保存する。
            CDtXmlFileAccess.Save(doc, i_xmlFilePath);
        }
        #endregion privateメソッド
    }
}
