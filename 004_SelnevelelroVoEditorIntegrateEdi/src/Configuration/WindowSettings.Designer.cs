namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration {
    using System;
    

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Configuration.SettingsProviderAttribute(typeof(XmlSettingsProvider))]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class WindowSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static WindowSettings defaultInstance = ((WindowSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WindowSettings())));

        public WindowSettings() {
            this.SettingsLoaded += this.Settings_SettingsLoaded;
        }

        /// <summary>
        /// Settings_SettingsLoaded
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Settings_SettingsLoaded(object sender, global::System.Configuration.SettingsLoadedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", sender, e);

                #region ウィンドウステートが最小化の場合の復帰処理
                // ウィンドウステートが最小化の場合は、ノーマル起動にして
                // 強制的に最小化が起動しないようにする。
                if (this.WindowState == global::System.Windows.WindowState.Minimized)
                {
                    WindowSettings.Default.WindowState = global::System.Windows.WindowState.Normal;
                }
                #endregion

                #region ウィンドウ位置・サイズの強制修正

                // 初回起動の場合はnanで初期化しておく
                // (初回起動でも保存している場合があるので、明示的に値を入れている)
                if (IsFirstLaunch)
                {
                    WindowSettings.Default.WindowX = double.NaN;
                    WindowSettings.Default.WindowY = double.NaN;
                    IsFirstLaunch = false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                global::Selnevel.elroVo.Editor.Integrate.Common.CDtEAnalysis.dumpUnhandledException(ex);
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }

        }

        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "base: {0} ",
                base.ToString());
        }

        public static WindowSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState WindowState {
            get {
                return ((global::System.Windows.WindowState)(this["WindowState"]));
            }
            set {
                this["WindowState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double WindowX {
            get {
                return ((double)(this["WindowX"]));
            }
            set {
                this["WindowX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double WindowY {
            get {
                return ((double)(this["WindowY"]));
            }
            set {
                this["WindowY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double Zoom {
            get {
                return ((double)(this["Zoom"]));
            }
            set {
                this["Zoom"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ZoomMode {
            get {
                return ((int)(this["ZoomMode"]));
            }
            set {
                this["ZoomMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstLaunch {
            get {
                return ((bool)(this["IsFirstLaunch"]));
            }
            set {
                this["IsFirstLaunch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PrinterName {
            get {
                return ((string)(this["PrinterName"]));
            }
            set {
                this["PrinterName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DriverName {
            get {
                return ((string)(this["DriverName"]));
            }
            set {
                this["DriverName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DriverType {
            get {
                return ((string)(this["DriverType"]));
            }
            set {
                this["DriverType"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public double WindowWidth {
            get
            {
                return ((double)(this["WindowWidth"]));
            }
            set
            {
                this["WindowWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        public double WindowHeight {
            get
            {
                return ((double)(this["WindowHeight"]));
            }
            set
            {
                this["WindowHeight"] = value;
            }
        }
    }
}

namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;

    /// <summary>
    /// ウィンドウサイズ設定等をxmlに保存するクラス
    /// </summary>
    public class XmlSettingsProvider : SettingsProvider
    {
        /// <summary> 
        /// xmlのルートノード
        /// </summary>
        private const string XMLROOT = "configuration";
        
        /// <summary> 
        /// 設定の定義書きをしているところのノード
        /// </summary>
        private const string CONFIGNODE = "configSections";

        /// <summary> 
        /// 設定の定義書きをしているところのグループノード
        /// </summary>
        private const string GROUPNODE = "sectionGroup";

        /// <summary> 
        /// 設定値を保存しているノード
        /// </summary>
        private const string USERNODE = "userSettings";

        /// <summary>
        /// アプリケーション名を返します。
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                return "IntegrateEditor";
            }
            set
            {
            }
        }

        /// <summary>
        /// 設定ファイルが保存されているパスを表します。
        /// </summary>
        private string m_configPath;

        /// <summary>
        /// XmlDocument変数
        /// </summary>
        private static System.Xml.XmlDocument xmlDoc;
        
        /// <summary> 
        /// ノードに設定ファイル名を割り当てる変数
        /// </summary>
        private string APPNODE = "Editor.Properties.Settings";

        /// <summary> 
        /// 設定ファイル名を割り当てる変数
        /// </summary>
        private string m_configFileName;

        /// <summary>
        /// 設定ファイルのパスを表します。
        /// </summary>
        public string ConfigPath
        {
            get
            {
                return this.m_configPath; 
            
            }
            set
            {
                this.m_configPath = value;
            }
        }
        #region コンストラクタ
        /// <summary>
        /// XmlSettingsProviderのコンストラクタ
        /// </summary>
        public XmlSettingsProvider()
        {
        }
        #endregion

        #region メンバメソッド
        /// <summary>
        /// 初期化処理を実行します。
        /// </summary>
        /// <param name="name">インスタンスに使用する名前。</param>
        /// <param name="config">名前と値のコレクション。</param>
        public override void Initialize(string name, NameValueCollection config)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", name, config);
                base.Initialize(this.GetType().FullName, config);
                this.m_configPath = CIwAppEnvironment.GetLocalAppDataPath(this.ApplicationName);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 設定値名を取得
        /// </summary>
        /// <param name="context">設定キーのコレクション</param>
        /// <returns>設定値名</returns>
        private string GetSettingsFilename(SettingsContext context)
        {
            if (string.IsNullOrWhiteSpace(this.m_configFileName))
            {
                this.m_configFileName = this.ApplicationName + ".config";
            }

            return this.m_configFileName;
        }

        /// <summary>
        /// 値を取得するメソッド
        /// </summary>
        /// <param name="context">使用するキーのコレクション</param>
        /// <param name="collection">設定するプロパティのコレクション</param>
        /// <returns>設定値のコレクション</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            CDtDefines.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", context, collection);
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            if (context == null || collection == null)
            { 
                // コンテキストやプロパティがnullだったらからのコレクションを返す。
                return values; 
            }

            try
            {
                // Xmlの部分をアプリケーション名に設定する
                string configNode = context["GroupName"] as string;
                if (string.IsNullOrWhiteSpace(configNode))
                {
                    configNode = this.APPNODE;
                }

                // xml情報を取得
                XmlDocument doc = this.GetXmlConfig(configNode);
                XmlElement xmlDocBody = doc.GetElementsByTagName(configNode)[0] as XmlElement;

                // 設定値を取得
                foreach (SettingsProperty setProp in collection)
                {
                    SettingsPropertyValue propVal = new SettingsPropertyValue(setProp);
                    // プロパティが変更されたかどうか
                    propVal.IsDirty = false;
                    propVal.SerializedValue = GetSetting(xmlDocBody, setProp);
                    values.Add(propVal);
                }

                return values;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", values);
            }
        }

        /// <summary>
        /// 値を設定するメソッド
        /// </summary>
        /// <param name="context">使用するキーのコレクション</param>
        /// <param name="collection">設定値のコレクション</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", context, collection);

                if (context == null || collection == null)
                { 
                    // コンテキストやプロパティがnullだったら戻る
                    return; 
                }

                // Xmlの部分をアプリケーション名に設定する
                string configNode = context["GroupName"] as string;
                if (string.IsNullOrWhiteSpace(configNode))
                {
                    configNode = this.APPNODE;
                }

                // xml情報を取得
                XmlDocument doc = this.GetXmlConfig(configNode);
                XmlElement xmlDocBody = doc.GetElementsByTagName(configNode)[0] as XmlElement;

                // 設定値をxmlファイルに保存
                bool dirty = false;
                foreach (SettingsPropertyValue setProp in collection)
                {
                    SetSetting(xmlDocBody, setProp);
                    // 変更があったときだけお尻をたたく
                    if (setProp.IsDirty)
                    {
                        dirty = true;
                        setProp.IsDirty = false;
                    }
                }

                // Xmlに変更があったときだけ
                // ファイルに変更を保存する
                try
                {
                    if (dirty)
                    {
                        if (!Directory.Exists(this.ConfigPath))
                        {
                            Directory.CreateDirectory(this.ConfigPath);
                        }
                        string configFile = Path.Combine(this.ConfigPath, this.GetSettingsFilename(context));
                        
                        CIwFile.Save(doc, configFile);
                    }
                }
                catch (IOException)
                {
                    foreach (SettingsPropertyValue propVal in collection)
                    {
                        propVal.IsDirty = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /// <summary>
        /// XMLファイル情報取得メソッド
        /// </summary>
        /// <param name="nodeName">アプリ名</param>
        /// <returns>xmlファイル情報</returns>
        private System.Xml.XmlDocument GetXmlConfig(string nodeName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", nodeName);
                XmlNode node;
                if (xmlDoc == null)
                {
                    xmlDoc = new System.Xml.XmlDocument();
                    try
                    {
                        CIwFile.Load(
                            ref xmlDoc,
                            Path.Combine(this.ConfigPath, this.GetSettingsFilename(null)),
                            true);
                    }
                    catch (Exception)
                    {
                        xmlDoc.RemoveAll();

                        // xmlのVersion情報追加
                        XmlDeclaration xmlDec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                        xmlDoc.AppendChild(xmlDec);

                        // xmlの骨組み作成
                        XmlElement root = xmlDoc.CreateElement(XMLROOT);
                        xmlDoc.AppendChild(root);

                        XmlElement configNode = xmlDoc.CreateElement(CONFIGNODE);
                        xmlDoc.DocumentElement.PrependChild(configNode);

                        XmlElement groupNode = xmlDoc.CreateElement(GROUPNODE);
                        groupNode.SetAttribute("name", USERNODE);
                        groupNode.SetAttribute("type", "System.Configuration.UserSettingsGroup");
                        configNode.AppendChild(groupNode);

                        XmlElement userNode = xmlDoc.CreateElement(USERNODE);
                        xmlDoc.DocumentElement.AppendChild(userNode);
                    }
                }

                node = xmlDoc.SelectSingleNode("//userSettings/" + nodeName);
                if (node == null)
                {
                    XmlElement configNode = xmlDoc.SelectSingleNode("//sectionGroup") as XmlElement;
                    XmlElement configItem = xmlDoc.CreateElement("section");
                    configItem.SetAttribute("name", nodeName);
                    configItem.SetAttribute("type", "System.Configuration.ClientSettingsSection");
                    configNode.AppendChild(configItem);

                    XmlElement userNode = xmlDoc.SelectSingleNode("//userSettings") as XmlElement;
                    XmlElement userItem = xmlDoc.CreateElement(nodeName);
                    userNode.AppendChild(userItem);
                }

                return xmlDoc;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", xmlDoc);
            }
        }

        /// <summary>
        /// 設定値を実際に取得するメソッド
        /// </summary>
        /// <param name="node">アプリ設定名</param>
        /// <param name="setProp">Designer画面で作成した設定値名</param>
        /// <returns>設定値</returns>
        private static object GetSetting(XmlNode node, SettingsProperty setProp)
        {
            CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", node, setProp);

            object ret = null;
            try
            {
                // 文字列で保存されているか
                if (setProp.SerializeAs.ToString() == "String")
                {
                    return node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']")
                           .FirstChild.InnerText;
                }
                
                // 文字列以外(String[]など)で保存されている場合
                string objectType = setProp.PropertyType.ToString();
                string value = node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']")
                                  .FirstChild.InnerXml;

                // Xmlの構造をStringのリストに変換する。
                // 今はStringのリストにしか対応していないので、
                // StringやIdentityなどを使う場合は、この部分を作りこむこと
                XmlSerializer xSr = new XmlSerializer(typeof(string[]));
                using (XmlTextReader reader = new XmlTextReader(value, XmlNodeType.Element, null))
                {
                    string[] strArray = (string[])xSr.Deserialize(reader);

                    // StringCollection
                    if (objectType == "System.Collections.Specialized.StringCollection")
                    {
                        var strCol = new System.Collections.Specialized.StringCollection();
                        strCol.AddRange(strArray);
                        return strCol;
                    }


                    return string.Empty;
                }
            }
            catch (System.Exception)
            {
                // ノードが存在しない場合(そんなプロパティ名はNo)
                if (setProp.DefaultValue != null)
                {
                    // デフォルト引数があったらそれを返す。
                    if (setProp.SerializeAs.ToString() == "String")
                    {
                        // 文字列で保存されている場合
                        ret = setProp.DefaultValue.ToString();
                    }
                    else
                    {
                        // 文字列以外(String[]など)で保存されている場合
                        string objectType = setProp.PropertyType.ToString();                        
                        string value = setProp.DefaultValue.ToString();

                        // Xmlの構造をStringのリストに変換する。
                        // 今はStringのリストにしか対応していないので、
                        // StringやIdentityなどを使う場合は、この部分を作りこむこと
                        XmlSerializer xSr = new XmlSerializer(typeof(string[]));
                        using (XmlTextReader reader = new XmlTextReader(value, XmlNodeType.Element, null))
                        {
                            string[] strArray = (string[])xSr.Deserialize(reader);

                            // StringCollection
                            if (objectType == "System.Collections.Specialized.StringCollection")
                            {
                                var strCol = new System.Collections.Specialized.StringCollection();
                                strCol.AddRange(strArray);
                                return strCol;
                            }

                            return string.Empty;
                        }
                    }
                }
                else
                {
                    ret = String.Empty;
                }

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", ret);
            }
        }

        /// <summary>
        /// xmlに設定値を保存するメソッド
        /// </summary>
        /// <param name="node">xmlファイル情報</param>
        /// <param name="setProp">
        /// Gets the <see cref="T:System.Configuration.SettingsProperty" /> associated with this object.
        /// </param>
        private static void SetSetting(XmlNode node, SettingsPropertyValue setProp)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1}", node, setProp);

                XmlNode newNode = null;
                try
                {
                    // 要素を取得
                    newNode =
                        node.SelectSingleNode(
                            "//" + node.Name.ToString() + "/setting[@name='" + setProp.Name + "']").
                            FirstChild;
                }
                catch (System.Exception)
                {
                    // 取得失敗したら要素無しでセットする
                    newNode = null;
                }

                // 要素追加済みの場合
                if (newNode != null)
                {
                    // 文字列で保存している場合
                    if (setProp.Property.SerializeAs.ToString() == "String")
                    {
                        newNode.InnerText = setProp.SerializedValue.ToString();
                        return;
                    }

                    // 文字列以外で保存している場合(プロパティがStringCollectionなど)
                    newNode.InnerXml =
                        setProp.SerializedValue.ToString().
                            Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                    return;
                }

                // 要素が無い場合は、
                // ここで要素を新規作成する
                // 要素作成時は<value></value>形式に作る
                XmlElement settingItem = xmlDoc.CreateElement("setting");
                settingItem.SetAttribute("name", setProp.Name);

                // 文字列で保存している場合かどうかで属性値をかえる
                if (setProp.Property.SerializeAs.ToString() == "String")
                {
                    settingItem.SetAttribute("serializeAs", "String");
                }
                else
                {
                    settingItem.SetAttribute("serializeAs", "Xml");
                }

                XmlElement valueItem = xmlDoc.CreateElement("value");
                // 文字列で保存している場合かどうかで文字列以外(プロパティがStringCollectionなど)で保存して
                // ・・・・Xmlの構造をそのままにする
                if (setProp.Property.SerializeAs.ToString() == "String")
                {
                    // ノードの値を設定する
                    valueItem.InnerText = setProp.SerializedValue.ToString();
                }
                else
                {
                    // ノードの値を設定する
                    // Xmlの構造で保存している内容をそのままセットするので、
                    // <?xml version="1.0" encoding="utf-16"?>の部分は削除する。
                    valueItem.InnerXml =
                        setProp.SerializedValue.ToString().
                            Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                }

                settingItem.AppendChild(valueItem);
                node.AppendChild(settingItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
    }
}
