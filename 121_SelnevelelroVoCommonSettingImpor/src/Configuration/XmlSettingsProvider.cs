/*
 * Stores user settings in one XML file laid out like the userSettings part of an application
 * configuration file. The file sits in the folder that CIwAppEnvironment.GetLocalAppDataPath
 * returns for exportSetting.xml. The parsed document lives in a static field shared by every
 * instance. GetXmlConfig loads it on first use, or builds an empty skeleton when loading throws,
 * and makes sure an element exists for the requested settings group. GetPropertyValues reads each
 * setting's stored text through GetSetting, falling back to the property default.
 * SetPropertyValues writes every value through SetSetting and saves the file only when at least
 * one value is dirty.
 */
namespace Selnevel.elroVo.Common.SettingImportExportLib.Configuration
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// 設定情報ファイルを所有するプロバイダクラス
    /// </summary>
    public class XmlSettingsProvider : SettingsProvider
    {
        #region コンストラクタ
        public XmlSettingsProvider()
        {
        }
        #endregion

        #region 定数宣言

        /// <summary>
        /// XML ルートノード
        /// </summary>
        private const string XMLROOT = "configuration";

        /// <summary>
        /// CONFIG ノード
        /// </summary>
        private const string CONFIGNODE = "configSections";

        /// <summary>
        /// グループノード
        /// </summary>
        private const string GROUPNODE = "sectionGroup";

        /// <summary>
        /// ユーザノード
        /// </summary>
        private const string USERNODE = "userSettings";

        #endregion

        #region オーバライドプロパティ

        /// <summary>
        /// アプリケーションネーム
        /// </summary>
        public override string ApplicationName
        {
            // This fixed name builds the folder path in Initialize and also serves as the file
            // name in GetSettingsFilename. Assignments are ignored.
            get { return "exportSetting.xml"; }
            set { }
        }

        /// <summary>
        /// 設定ファイルの格納パス
        /// </summary>
        public string ConfigPath
        {
            get { return m_configPath; }
            set
            {
                // The cache is kept only when the new value equals the current non-empty path,
                // ignoring case. Any other value, including the first assignment, clears s_xmlDoc
                // so the next access reloads. Because s_xmlDoc is static, this also discards the
                // document other instances were using.
                if (!string.IsNullOrEmpty(m_configPath) && m_configPath.Equals(value, StringComparison.OrdinalIgnoreCase))
                {

                }
                else
                {
                    // パス変更されたのでXMLインスタンスを初期化
                    s_xmlDoc = null;
                }

                m_configPath = value;
            }
        }
        #endregion

        #region オーバライドメソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="name">プロバイダ名</param>
        /// <param name="config">XMLノード</param>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            // The provider registers under its own type name instead of the name passed in.
            // m_configPath is assigned directly rather than through ConfigPath, so any document
            // already cached in s_xmlDoc is kept.
            base.Initialize(this.GetType().FullName, config);
            m_configPath = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath(ApplicationName);
        }

        /// <summary>
        /// 設定値の取得
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <param name="collection">設定値格納オブジェクト</param>
        /// <returns>設定値(戻り値)</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // 戻り値の生成
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            // アプリケーション設定の整合性チェック
            if (context == null || collection == null)
            {
                return values;
            }

            // アプリケーショングループ名の取得
            string nodeName = context["GroupName"] as string;

            // グループ名が未定義の場合はデフォルトからセット
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                // Without a group name in the context, values are stored under the element named
                // by APPNODE.
                nodeName = APPNODE;
            }

            // {グループ名}の要素取得
            XmlElement appNode = GetXmlConfig(nodeName).GetElementsByTagName(nodeName)[0] as XmlElement;

            // 引数のキー数ループ処理
            SettingsPropertyValue value;
            // appNode is the first element in the document with the group's tag, and GetXmlConfig
            // guarantees one exists under userSettings. Each value is returned with IsDirty false
            // and holds serialized text, which the base class converts to the property type, for
            // example "2" to int 2.
            foreach (SettingsProperty setProp in collection)
            {
                // プロパティ生成
                value = new SettingsPropertyValue(setProp);

                // 永続化フラグ設定
                value.IsDirty = false;

                // XMLから値取得
                value.SerializedValue = GetSetting(appNode, setProp);

                // 引数配列にセット
                values.Add(value);
            }

            // 設定値を返却
            return values;
        }

        /// <summary>
        /// 設定値の更新
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <param name="collection">設定値格納オブジェクト</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // アプリケーション設定の整合性チェック
            if (context == null || collection == null)
            {
                return;
            }

            // アプリケーショングループ名の取得
            string nodeName = context["GroupName"] as string;

            // グループ名が未定義の場合はデフォルトからセット
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                nodeName = APPNODE;
            }

            // 更新時の処理
            XmlDocument xmlDoc = GetXmlConfig(nodeName);
            // This is the same shared document that reads use. Values written here stay in memory
            // even if saving the file fails.
            XmlElement appNode = xmlDoc.GetElementsByTagName(nodeName)[0] as XmlElement;

            bool isAnyDirty = false;
            // Every value is written into the document whether dirty or not. The dirty flag only
            // decides whether the file is saved, and it is cleared as each value is handled.
            foreach (SettingsPropertyValue value in collection)
            {
                // 設定ノードの取得
                SetSetting(appNode, value);

                // 永続性のあるプロパティ設定値が一つでもあれば書き込みを行う
                if (value.IsDirty == true)
                {
                    isAnyDirty = true;
                    value.IsDirty = false;
                }
            }

            // プロパティ設定値の書込み開始
            try
            {
                // Only IOException is caught; on it every value is marked dirty again so a later
                // save writes them. Other exceptions, such as a denied directory access,
                // propagate.
                if (isAnyDirty == true)
                {
                    // ConfigPath is treated as a folder and is created, along with any missing
                    // parents, when absent.
                    if (Directory.Exists(ConfigPath) == false)
                    {
                        Directory.CreateDirectory(ConfigPath);
                    }

                    // 設定ファイルの保存
                    string path = Path.Combine(ConfigPath, GetSettingsFilename(context));
                    // The whole shared document, including other groups' sections, is written to
                    // the exportSetting.xml file inside ConfigPath.
                    Selnevel.iW.Common.Library.IO.CIwFile.Save(xmlDoc, path);
                }
            }
            catch (System.IO.IOException)
            {
                // 書込みエラー発生時
                foreach (Object o in collection)
                {
                    ((SettingsPropertyValue)o).IsDirty = true;
                }
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 設定情報ファイル名の取得メソッド
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <returns>設定ファイル名</returns>
        private string GetSettingsFilename(SettingsContext context)
        {
            // デバッグ時に呼ばれる時にはNullになっているので
            // とりあえずセットしておく
            if (string.IsNullOrWhiteSpace(m_configFileName))
            {
                // m_configFileName is private and assigned only here, so the name is always
                // ApplicationName, exportSetting.xml. The context argument is not used.
                m_configFileName = ApplicationName;
            }

            return m_configFileName;
        }
        #endregion

        /// <summary>定義XMLファイル</summary>
        private static XmlDocument s_xmlDoc;

        /// <summary>定義XMLファイルのパス</summary>
        private string m_configPath;

        /// <summary>定義XMLファイル名</summary>
        private string m_configFileName;

        /// <summary>
        /// デフォルトアプリノード
        /// </summary>
        private string APPNODE = "exportSetting.xml.Properties.Settings";

        #region プロパティ設定値のCRUD処理

        /// <summary>
        /// 設定ファイルのオープンメソッド
        /// </summary>
        /// <param name="nodeName">SETTINGSノード名</param>
        /// <returns>XmlConfigをバインドしたXmlDocument</returns>
        private XmlDocument GetXmlConfig(string nodeName)
        {
            // ファイルオープン前にXMLインスタンスを生成
            if (s_xmlDoc == null)
            {
                // The document is created before loading so the catch below can rebuild it in
                // place. Any exception from the load, such as a missing or malformed file,
                // produces the skeleton instead. The skeleton is a declaration, the configuration
                // root, configSections holding a sectionGroup named userSettings, and an empty
                // userSettings element.
                s_xmlDoc = new XmlDocument();
                try
                {
                    string filePath = Path.Combine(ConfigPath, GetSettingsFilename(null));

                    // ファイルが存在する場合は読み込み
                    // 見つからなかったらデフォルト作成
                    Selnevel.iW.Common.Library.IO.CIwFile.Load(ref s_xmlDoc, filePath);
                }
                catch (System.Exception)
                {
                    // XmlRootを作る

                    // XMLを全部クリア
                    s_xmlDoc.RemoveAll();

                    // XMLヘッダを作る(バージョン)
                    XmlDeclaration xmlDecl = s_xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    s_xmlDoc.AppendChild(xmlDecl);

                    // XML ルートノードを作る
                    XmlElement elemRoot = s_xmlDoc.CreateElement(XMLROOT);
                    s_xmlDoc.AppendChild(elemRoot);

                    // CONFIGノードを作る
                    XmlElement elemConfigSects = s_xmlDoc.CreateElement(CONFIGNODE);
                    // PrependChild places configSections first under the root, ahead of the
                    // userSettings element appended next.
                    s_xmlDoc.DocumentElement.PrependChild(elemConfigSects);

                    // GROUPNODEノードを作る
                    XmlElement elemGroupSectNode = s_xmlDoc.CreateElement(GROUPNODE);
                    elemGroupSectNode.SetAttribute("name", USERNODE);
                    elemGroupSectNode.SetAttribute("type", "System.Configuration.UserSettingsGroup");
                    elemConfigSects.AppendChild(elemGroupSectNode);

                    // USERNODEノードを作る
                    XmlElement elemUserSectNode = s_xmlDoc.CreateElement(USERNODE);
                    s_xmlDoc.DocumentElement.AppendChild(elemUserSectNode);
                }
            }

            // リードした後でアプリ毎のXMLを検索
            // 見つからなかったら作る
            if (s_xmlDoc.SelectSingleNode("//userSettings/" + nodeName) == null)
            {
                // SectionGroupノードを作る
                XmlElement elemGroupSect = s_xmlDoc.SelectSingleNode("//sectionGroup") as XmlElement;

                // SECTIONノードを作る
                XmlElement elemSectNode = s_xmlDoc.CreateElement("section");
                // Example for a group G with no element yet: a section named G with
                // ClientSettingsSection type goes under the first sectionGroup, and an empty G
                // element goes under userSettings. A loaded file must already contain sectionGroup
                // and userSettings elements for these lookups to find them. Setting elements are
                // added later by SetSetting.
                elemSectNode.SetAttribute("name", nodeName);
                elemSectNode.SetAttribute("type", "System.Configuration.ClientSettingsSection");

                // sectionGroup の下に作る
                elemGroupSect.AppendChild(elemSectNode);

                // userSettings属性を作る
                XmlElement elemUserSect = s_xmlDoc.SelectSingleNode("//userSettings") as XmlElement;

                // nodeNameを作る
                XmlElement elemAppSect = s_xmlDoc.CreateElement(nodeName);

                // userSettings属性 の下に作る
                elemUserSect.AppendChild(elemAppSect);

                // nodeNameの配下にSETTINGを
                // 作らなくても自動生成される機能に
                // 依存しているので作らない
            }

            // XMLを返す
            return s_xmlDoc;
        }

        /// <summary>
        /// 設定値の取得メソッド
        /// </summary>
        /// <param name="node">設定値ノード</param>
        /// <param name="setProp">設定値設定オブジェクト</param>
        /// <returns>設定値取得プロパティ</returns>
        private static object GetSetting(XmlNode node, SettingsProperty setProp)
        {
            object retValue = null;
            // デシリアライズは取得時。
            // 使用数を減らすためにXML文字列で取得し
            // Reader経由でデシリアライズをかける
            try
            {
                if (setProp.SerializeAs == SettingsSerializeAs.String)
                {
                    // Searches from the document root for an element with the group's name and
                    // takes its first setting child with a matching name attribute. That setting's
                    // first child, normally the value element, supplies the text, so a
                    // MajorVersion value of 2 yields "2". A missing setting makes the chained
                    // FirstChild throw inside the try, which routes to the default.
                    retValue = node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']").FirstChild.InnerText;
                }
                else
                {
                    // プロパティの型を見てデシリアライズ方法を変える
                    string propType = setProp.PropertyType.ToString();
                    string xmlRead = node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']").FirstChild.InnerXml;
                    // Non-string settings are read as the XML of a string array. Only a
                    // StringCollection property receives a value built from that array; every
                    // other type gets an empty string.
                    XmlSerializer ser = new XmlSerializer(typeof(string[]));
                    using (XmlTextReader reader = new XmlTextReader(xmlRead, System.Xml.XmlNodeType.Element, null))
                    {
                        string[] arrs = (string[])ser.Deserialize(reader);

                        // StringCollectionだったら
                        if (propType == "System.Collections.Specialized.StringCollection")
                        {
                            StringCollection collection = new StringCollection();
                            collection.AddRange(arrs);
                            retValue = collection;
                        }
                        else
                        {
                            // それ以外の型は空文字を返す
                            retValue = "";
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 抜かった時にはデフォルト値を発行
                if (setProp.DefaultValue != null)
                {
                    // Any failure above, such as a missing setting or unreadable XML, falls back
                    // to the default value, which is parsed the same way. An exception while
                    // parsing the default itself is not caught. A setting with no default yields
                    // an empty string.
                    if (setProp.SerializeAs == SettingsSerializeAs.String)
                    {
                        retValue = setProp.DefaultValue.ToString();
                    }
                    else
                    {
                        // プロパティの型を見てデシリアライズ方法を変える
                        string propType = setProp.PropertyType.ToString();
                        string xmlRead = setProp.DefaultValue.ToString();
                        XmlSerializer ser = new XmlSerializer(typeof(string[]));
                        using (XmlTextReader reader = new XmlTextReader(xmlRead, System.Xml.XmlNodeType.Element, null))
                        {
                            string[] arrs = (string[])ser.Deserialize(reader);

                            // StringCollectionだったら
                            if (propType == "System.Collections.Specialized.StringCollection")
                            {
                                StringCollection collection = new StringCollection();
                                collection.AddRange(arrs);
                                retValue = collection;
                            }
                            else
                            {
                                // それ以外の型は空文字を返す
                                retValue = "";
                            }
                        }
                    }
                }
                else
                {
                    // デフォルト値が定義されていなかったら""
                    retValue = "";
                }
            }

            return retValue;
        }

        /// <summary>
        /// 設定値の更新メソッド
        /// </summary>
        /// <param name="node">設定値ノード</param>
        /// <param name="setProp">設定値設定オブジェクト</param>
        private static void SetSetting(XmlNode node, SettingsPropertyValue setProp)
        {
            // ケース1.あるならアップデート
            XmlNode member = null;
            try
            {
                // Finds the value element as the setting's first child, the same way GetSetting
                // does. A missing setting makes the chain throw, and that exception becomes null
                // so a new element is created below.
                member = node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']").FirstChild;
            }
            catch (Exception)
            {
                member = null;
            }

            if (member != null)
            {
                // UPDATE
                // アップデートする場合はInnerXmlにセットし直してStringCollectionを
                // エスケープさせずにそのまま出力
                if (setProp.Property.SerializeAs == SettingsSerializeAs.String)
                {
                    // String values replace the element text, so markup characters are escaped
                    // when the document is saved.
                    member.InnerText = setProp.SerializedValue.ToString();
                }
                else
                {
                    // Xml-serialized values are set as markup. The utf-16 XML declaration text is
                    // removed first because a declaration cannot sit inside an element.
                    member.InnerXml = setProp.SerializedValue.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
                }
            }
            else
            {
                // ケース2.なかったらつくる
                // Settingを作る
                XmlElement elemSetting = s_xmlDoc.CreateElement("setting");
                // New elements are created from s_xmlDoc, the document that node belongs to. The
                // new setting element has a name attribute, serializeAs String or Xml, and one
                // value element, and it is appended as the group's last child.
                elemSetting.SetAttribute("name", setProp.Name);

                // serializeAs属性を指定するかしないか
                if (setProp.Property.SerializeAs == SettingsSerializeAs.String)
                {
                    elemSetting.SetAttribute("serializeAs", "String");
                }
                else
                {
                    elemSetting.SetAttribute("serializeAs", "Xml");
                }

                // 値を作る
                XmlElement setting = s_xmlDoc.CreateElement("value");
                if (setProp.Property.SerializeAs == SettingsSerializeAs.String)
                {
                    setting.InnerText = setProp.SerializedValue.ToString();
                }
                else
                {
                    // StringCollectionの場合はエスケープされて文字化けするのでInnerXmlにセットする
                    setting.InnerXml = setProp.SerializedValue.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
                }

                // コンフィグ属性の下に作る
                elemSetting.AppendChild(setting);

                // 要素を挿入
                node.AppendChild(elemSetting);
            }
        }
        #endregion
    }
}
