/*
 * Keeps the main browser's address list in step with an XML settings file.
 * LoadAddressBarSettingFile reads Item entries into a caller-supplied ObservableCollection, and
 * SaveAddressBarXmlDocument writes that same collection back. Loading tries the per-user settings
 * file first and falls back to the default file when the user file is missing or fails to parse,
 * while setInitialNodeData does the parsing and turns every failure into
 * CDtBrowserXmlLoadException. The two public methods share m_addressBarInfo and m_isLoaded: a save
 * writes nothing until a load has set the flag, and once the flag is set further load calls do
 * nothing.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Xml;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// アドレスバーXMLドキュメントクラス
    /// </summary>
    public class CDtAddressBarXmlDocument
    {
        /// <summary>
        /// アドレス情報
        /// </summary>
        private ObservableCollection<string> m_addressBarInfo;

        /// <summary>
        /// XMLが読み込まれたかどうか
        /// </summary>
        private bool m_isLoaded = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAddressBarXmlDocument"/> class.
        /// コンストラクタ
        /// </summary>
        public CDtAddressBarXmlDocument()
        {
        }

        #region "publicメソッド"

        /// <summary>
        /// アドレスバーの設定ファイルを読み込む
        /// </summary>
        /// <param name="i_browserType">ブラウザのタイプ</param>
        /// <param name="io_addressBarInfo">アドレス情報</param>
        public void LoadAddressBarSettingFile(DtBrowserType i_browserType, ObservableCollection<string> io_addressBarInfo)
        {
            try
            {
                // Start and end logging sit in try/finally, so the end entry is written on every
                // exit path, including the early returns below and an exception from the fallback
                // load.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // メインウィンドウ以外では読み込まない
                if (!DtBrowserType.MainBrowser.Equals(i_browserType))
                {
                    // Calls for any other browser type leave both the collection and the loaded
                    // flag untouched, so they cannot enable saving.
                    return;
                }

                // 読み込み済みだったら読込しない
                if (this.m_isLoaded)
                {
                    return;
                }

                // The collection is captured only once. If an earlier call got this far, a later
                // call's io_addressBarInfo is ignored and items still go into the first
                // collection. Loaded items are appended without clearing what the collection
                // already holds.
                if (this.m_addressBarInfo == null)
                {
                    this.m_addressBarInfo = io_addressBarInfo;
                }

                // 最初に設定ファイルの読み込みを実行する
                string settingPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.USER_SETTINGS_ADDRESSBAR_XML_FILE_PATH;

                // デフォルトのアドレスバーファイル
                string neutralPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultAddressBar.xml";

                // Example: with no user file, the default file is read directly and any failure
                // propagates as CDtBrowserXmlLoadException. With a user file present but
                // malformed, the catch below logs it and retries with the default file, and only a
                // failure of that second read reaches the caller.
                if (!System.IO.File.Exists(settingPath))
                {
                    // 設定ファイルがなければデフォルトのファイルを読み込む
                    this.setInitialNodeData(neutralPath);
                }
                else
                {
                    // 設定ファイルを読み込む
                    try
                    {
                        // setInitialNodeData wraps every exception it sees, file-access failures
                        // included, into CDtBrowserXmlLoadException, which is why this single
                        // catch type covers all failures of the user file.
                        this.setInitialNodeData(settingPath);
                    }
                    catch (CDtBrowserXmlLoadException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);

                        // 読み込み失敗した場合はデフォルトのファイルを指定する
                        this.setInitialNodeData(neutralPath);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region "privateメソッド"

        /// <summary>
        /// 指定タグの属性取得
        /// </summary>
        /// <param name="i_rootNode">ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>指定タグの属性情報</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            // Returns the attribute node itself, and callers read its Value. A missing attribute
            // is reported as FormatException, built from the X01_003 format string with the node
            // name and attribute name, instead of returning null.
            XmlNode retNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);

            if (retNode == null)
            {
                throw new FormatException(
                    string.Format(
                        Thread.CurrentThread.CurrentCulture,
                        AppResource.X01_003,
                        i_rootNode.Name,
                        i_attributeName));
            }
            else
            {
                return retNode;
            }
        }

        /// <summary>
        /// 初期化用XMLドキュメント取り込み
        /// </summary>
        /// <param name="i_path">パス</param>
        private void setInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                XmlDocument resultXmlDoc = new XmlDocument();

                // LoadXmlFile fills the document passed by ref, and everything below reads from
                // resultXmlDoc after that call.
                xmlAccess.LoadXmlFile(ref resultXmlDoc, i_path);

                //rootノードを取得します。
                XmlElement rootElement = resultXmlDoc.DocumentElement;

                // No root element means the file held no usable document; the FormatException
                // thrown here is caught below and rewrapped like every other failure.
                if (rootElement == null)
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "CDtAddressBar data don't exist."));
                }

                // 読込済みフラグセット
                this.m_isLoaded = true;

                // AddressBarItemListを取得
                XmlNodeList items = rootElement.SelectNodes("AddressBarItemList");

                // 1つなきゃだめ
                if (items.Count.Equals(1))
                {
                    // Expected shape: a root with exactly one direct AddressBarItemList child,
                    // whose children each carry an Address attribute. For example, two children
                    // with Address values "a" and "b" append "a" and then "b". Zero, two or more
                    // AddressBarItemList elements go to the else branch instead.
                    XmlNode currentItemNode = items[0];
                    if (currentItemNode.ChildNodes == null)
                    {
                        throw new FormatException(
                            string.Format(
                                Thread.CurrentThread.CurrentCulture,
                                AppResource.X01_006,
                                "ChildNodes of AddressBarItemList don't exist. "));
                    }

                    // 中身の属性を取得
                    foreach (var view in currentItemNode.ChildNodes)
                    {
                        // The child's element name is not checked, so any child with an Address
                        // attribute contributes its value. A child without one stops the loop with
                        // FormatException, and items added before it stay in the collection.
                        XmlNode typeNode = getAttributeNode((XmlNode)view, "Address");     // 属性のデータを取る

                        // Itemは順番をチェックすることなく加算する
                        this.m_addressBarInfo.Add(typeNode.Value);
                    }
                }
                else
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "AddresBarItemList count is not equal to 1."));
                }
            }
            catch (Exception ex)
            {
                // Every failure, whatever its type, is logged here and rethrown as
                // CDtBrowserXmlLoadException with the original as inner exception, so callers only
                // need to catch that one type.
                CDtDefines.Logger.LogErrorException(ex);

                throw new CDtBrowserXmlLoadException(AppResource.X01_007, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region SaveXml

        /// <summary>
        /// アドレスバーのXMLドキュメント保存
        /// </summary>
        /// <param name="i_xmlFilePath">アドレスバー設定XMLファイルパス</param>
        public void SaveAddressBarXmlDocument(string i_xmlFilePath)
        {
            try
            {
                // Saving is skipped silently, without an exception, until a load has set
                // m_isLoaded and captured a collection.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // 読み込んでいない場合はだめ。
                if (!this.m_isLoaded)
                {
                    return;
                }

                if (this.m_addressBarInfo == null)
                {
                    return;
                }

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                XmlDocument xmlDoc = new XmlDocument();

                // An existing file at the target path serves as the template, so its other content
                // is kept. If the file does not exist yet, the default file supplies the
                // structure.
                if (System.IO.File.Exists(i_xmlFilePath))
                {
                    xmlAccess.LoadXmlFile(ref xmlDoc, i_xmlFilePath);
                }
                else
                {
                    string neutralPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultAddressBar.xml";
                    xmlAccess.LoadXmlFile(ref xmlDoc, neutralPath);
                }

                //rootノードを取得します。
                XmlElement rootElement = xmlDoc.DocumentElement;

                // On this path a missing root throws FormatException straight to the caller;
                // unlike the load path, it is not wrapped in CDtBrowserXmlLoadException.
                if (rootElement == null)
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "CDtAddressBar data don't exist."));
                }

                // AddressBarItemListを取得
                XmlNodeList items = rootElement.SelectNodes("AddressBarItemList");

                // 1つなきゃだめ
                if (items.Count.Equals(1))
                {
                    // Only reached when exactly one AddressBarItemList exists; otherwise the
                    // method returns without writing the file. XmlElement.RemoveAll drops the
                    // element's attributes as well as its children, so the list is rebuilt
                    // entirely from the collection.
                    XmlNode itemNode = items[0];

                    //AddressBarItemListから子をすべて削除
                    itemNode.RemoveAll();

                    // Each string becomes one Item element with an Address attribute, in
                    // collection order. For the collection "a", "b", the list gets two Item
                    // elements whose Address values are "a" then "b". An empty collection leaves
                    // the list element empty but still saves the file.
                    foreach (string listElement in this.m_addressBarInfo)
                    {
                        // Nodeを作成
                        XmlNode itemChildeNode = xmlDoc.CreateNode(XmlNodeType.Element, "Item", null);

                        XmlAttribute attInfo = xmlDoc.CreateAttribute("Address");
                        attInfo.Value = listElement;
                        itemChildeNode.Attributes.Append(attInfo);

                        itemNode.AppendChild(itemChildeNode);
                    }

                    // xmlに保存する
                    xmlAccess.SaveXmlFile(xmlDoc, i_xmlFilePath, false);
                }
            }
            finally
            {
                // Runs even when loading or saving the XML throws, so every start entry gets its
                // matching end entry.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion // SaveXml定義
    }
}
