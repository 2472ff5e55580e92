using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Selnevel.elroVo.Editor.Variable.Common;
using System.Xml;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Data;
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Configuration
{
  [SettingsProvider(typeof(XmlSettingsProvider))]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
  internal sealed class WindowSettings : ApplicationSettingsBase
  {
    private static WindowSettings defaultInstance = ((WindowSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WindowSettings())));

    public WindowSettings()
    {
#if(DEBUG)
      CDtVariableEditorDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, null);
#endif
      try
      {
        SettingsLoaded += new SettingsLoadedEventHandler(Settings_SettingsLoaded);
      }
      finally
      {
#if(DEBUG)
        CDtVariableEditorDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, null);
#endif
      }
    }

    private void Settings_SettingsLoaded(object sender, SettingsLoadedEventArgs e)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

        if (WindowState == WindowState.Minimized)
        {
          WindowState = WindowState.Normal;
        }

        if (IsFirstLaunch)
        {
          IsFirstLaunch = false;
        }
      }
      catch (System.Exception _e)
      {
        CDtEAnalysis.dumpUnhandledException(_e);
        CDtVariableEditorDefines.Logger.LogErrorException(_e);
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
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
    [global::System.Configuration.DefaultSettingValueAttribute("800")]
    public double WindowWidth
    {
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
    [global::System.Configuration.DefaultSettingValueAttribute("600")]
    public double WindowHeight
    {
      get
      {
        return ((double)(this["WindowHeight"]));
      }
      set
      {
        this["WindowHeight"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("100")]
    public double WindowX
    {
      get
      {
        return ((double)(this["WindowX"]));
      }
      set
      {
        this["WindowX"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("100")]
    public double WindowY
    {
      get
      {
        return ((double)(this["WindowY"]));
      }
      set
      {
        this["WindowY"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
    public global::System.Windows.WindowState WindowState
    {
      get
      {
        return ((global::System.Windows.WindowState)(this["WindowState"]));
      }
      set
      {
        this["WindowState"] = value;
      }
    }

    /// <summary>
    /// 前回起動時に使用したＤＢ設定ファイルパスを保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string InitialDBSettingFilePath
    {
      get
      {
        return ((string)(this["InitialDBSettingFilePath"]));
      }
      set
      {
        this["InitialDBSettingFilePath"] = value;
      }
    }

    /// <summary>
    /// ナビゲーションウインドの表示状態を保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("False")]
    public bool NavigationPaneVisible
    {
      get
      {
        return ((bool)(this["NavigationPaneVisible"]));
      }
      set
      {
        this["NavigationPaneVisible"] = value;
      }
    }

    /// <summary>
    /// ｵﾌﾞｼﾞｪｸﾄﾊﾟﾚｯﾄの表示状態を保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("True")]
    public bool ObjectpalletPaneVisible
    {
      get
      {
        return ((bool)(this["ObjectpalletPaneVisible"]));
      }
      set
      {
        this["ObjectpalletPaneVisible"] = value;
      }
    }

    /// <summary>
    /// ナビゲーションウインドウ幅を保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("200")]
    public double NavigationPaneWidth
    {
      get
      {
        return ((double)(this["NavigationPaneWidth"]));
      }
      set
      {
        this["NavigationPaneWidth"] = value;
      }
    }

    /// <summary>
    /// データベースパレット高さを保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("200")]
    public double DBPaneHeight
    {
      get
      {
        return ((double)(this["DBPaneHeight"]));
      }
      set
      {
        this["DBPaneHeight"] = value;
      }
    }

    /// <summary>
    /// 初回起動かどうかを保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("True")]
    public bool IsFirstLaunch
    {
      get
      {
        return ((bool)(this["IsFirstLaunch"]));
      }
      set
      {
        this["IsFirstLaunch"] = value;
      }
    }

    /// <summary>
    /// Imageにフィットさせるかどうかを保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("1")]
    public int ZoomMode
    {
      get
      {
        return ((int)(this["ZoomMode"]));
      }
      set
      {
        this["ZoomMode"] = value;
      }
    }

    /// <summary>
    /// Imageの倍率を保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("1")]
    public double Zoom
    {
      get
      {
        return ((double)(this["Zoom"]));
      }
      set
      {
        this["Zoom"] = value;
      }
    }


    /// <summary>
    /// 前回起動時に使用した画像設定ファイルフォルダパスを保持しているプロパティです
    /// </summary>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string InitialImageSettingFolderPath
    {
      get
      {
        return ((string)(this["InitialImageSettingFolderPath"]));
      }
      set
      {
        this["InitialImageSettingFolderPath"] = value;
      }
    }
  }

  public class XmlSettingsProvider : System.Configuration.SettingsProvider
  {
    #region Data

    private string m_configPath;
    /// <summary>
    /// Xmlファイルのルート
    /// </summary>
    private const string XMLROOT = "configuration";
    /// <summary>
    /// Xmlファイルの基本セクション
    /// </summary>
    private const string CONFIGNODE = "configSections";
    /// <summary>
    /// Xmlファイルの基本グループ
    /// </summary>
    private const string GROUPNODE = "sectionGroup";
    /// <summary>
    /// Xmlファイルの基本ユーザセクション
    /// </summary>
    private const string USERNODE = "userSettings";

    /// <summary>
    /// Xmlファイルを格納する
    /// </summary>
    /// <remarks>複数枚あるため、static化しています</remarks>
    private static XmlDocument xmlDoc = null;

    private string APPNODE = "VariableEditor.Properties.Settings";
    #endregion

    public XmlSettingsProvider()
      : base()
    {
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="name"></param>
    /// <param name="config"></param>
    public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", name, config);
        base.Initialize(this.GetType().FullName, config);
        m_configPath = CIwAppEnvironment.GetLocalAppDataPath(ApplicationName); ;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// ファイル名（プロパティ値）
    /// </summary>
    public override string ApplicationName
    {
      get { return "VariableEditor"; }
      set { }
    }

    /// <summary>
    /// Xmlファイルのパス（プロパティ値）
    /// </summary>
    public string ConfigPath
    {
      get { return m_configPath; }
      set { m_configPath = value; }
    }

    /// <summary>
    /// 設定ファイル名
    /// </summary>
    private string m_configFileName;

    /// <summary>
    /// 設定ファイル名の取得
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    private string GetSettingsFilename(System.Configuration.SettingsContext context)
    {
      if (string.IsNullOrWhiteSpace(m_configFileName))
      {
        m_configFileName = ApplicationName + ".config";
      }

      return m_configFileName;
    }

    /// <summary>
    /// Xmlファイルから設定を取得する
    /// </summary>
    /// <param name="context"></param>
    /// <param name="collection"></param>
    /// <returns></returns>
    public override System.Configuration.SettingsPropertyValueCollection GetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyCollection collection)
    {
      CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", context, collection);
      //コレクションが作成される
      System.Configuration.SettingsPropertyValueCollection settings = new System.Configuration.SettingsPropertyValueCollection();
      if (context == null || collection == null)
      {
        return settings;
      }
      try
      {
        //それぞれの設定項目に係るグループ名をxml上のノードから取得する。
        string groupName = context["GroupName"] as string;
        if (string.IsNullOrWhiteSpace(groupName)) { groupName = APPNODE; }
        //xmlの設定ノードを取得
        XmlElement perPropElement = GetXmlConfig(groupName).GetElementsByTagName(groupName)[0] as XmlElement;

        //全ての設定項目についてループ
        foreach (System.Configuration.SettingsProperty prop in collection)
        {
          //SettingsPropertyValueコレクションに追加（設定項目情報の作成）
          System.Configuration.SettingsPropertyValue val = new System.Configuration.SettingsPropertyValue(prop);
          val.IsDirty = false;
          //xmlファイルから設定値を取得しセット
          val.SerializedValue = GetSetting(perPropElement, prop);
          settings.Add(val);
        }
        return settings;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", settings);
      }
    }

    /// <summary>
    /// xmlファイルに設定値を保存する
    /// </summary>
    /// <param name="context"></param>
    /// <param name="collection"></param>
    public override void SetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyValueCollection collection)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", context, collection);
        if (context == null || collection == null)
        {
          return;
        }

        //それぞれの設定項目に係るグループ名をxml上のノードから取得する。
        string groupName = context["GroupName"] as string;
        if (string.IsNullOrWhiteSpace(groupName)) { groupName = APPNODE; }
        //xmlファイルを取得
        XmlDocument pDocument = GetXmlConfig(groupName);
        //xmlの設定ノードを取得
        XmlElement perPropElement = pDocument.GetElementsByTagName(groupName)[0] as XmlElement;

        bool blNeedToSave = false;
        foreach (System.Configuration.SettingsPropertyValue svalue in collection)
        {
          //xmlノードに設定値をセットする
          SetSetting(perPropElement, svalue);

          if (svalue.IsDirty)
          {
            blNeedToSave = true;
            svalue.IsDirty = false;
          }
        }

        try
        {
          //xmlファイルを保存する
          if (blNeedToSave)
          {
            if (!Directory.Exists(ConfigPath)) { Directory.CreateDirectory(ConfigPath); }
            string filePath = Path.Combine(ConfigPath, GetSettingsFilename(context));
            CIwFile.Save(pDocument, filePath);
          }

          return;
        }
        catch (System.IO.IOException e)
        {
          CDtEAnalysis.dumpUnhandledException(e);
          foreach (System.Configuration.SettingsPropertyValue pvalue in collection)
          {
            //後で保存する時に、値が変更されたもののみ保存するためIsDirty=trueにしておく
            pvalue.IsDirty = true;
          }
          return;
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// xmlファイル情報の取得
    /// </summary>
    /// <param name="nodeName"></param>
    /// <returns></returns>
    private XmlDocument GetXmlConfig(string nodeName)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", nodeName);
        //xmlファイルが無ければ作成する。
        if (xmlDoc == null)
        {
          xmlDoc = new XmlDocument();
          try
          {
            CIwFile.Load(ref xmlDoc, System.IO.Path.Combine(ConfigPath, GetSettingsFilename(null)));
          }
          catch (Exception e)
          {
            CDtVariableEditorDefines.Logger.LogErrorException(e);
            //階層はアルファベット順に配置されるので、その順番に従って作成していく。
            //xml宣言（一番最初）
            xmlDoc.RemoveAll();
            XmlDeclaration docNode = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(docNode);
            //configuration（二番目）
            XmlElement configElement = xmlDoc.CreateElement(XMLROOT);
            xmlDoc.AppendChild(configElement);
            //configSections（三番目）
            XmlElement configSectionsElement = xmlDoc.CreateElement(CONFIGNODE);
            xmlDoc.DocumentElement.PrependChild(configSectionsElement);//最初の子要素にするため
            //sectionGroup
            XmlElement sectionGroupElement = xmlDoc.CreateElement(GROUPNODE);
            sectionGroupElement.SetAttribute("name", USERNODE);
            sectionGroupElement.SetAttribute("type", "System.Configuration.UserSettingsGroup");
            configSectionsElement.AppendChild(sectionGroupElement);
            //userSettings
            XmlElement userSettingsElement = xmlDoc.CreateElement(USERNODE);
            xmlDoc.DocumentElement.AppendChild(userSettingsElement);
          }
        }

        if (xmlDoc.SelectSingleNode("//userSettings/" + nodeName) == null)
        {
          //sectionGroupに要素を追加
          XmlElement sectionGroupElement = xmlDoc.SelectSingleNode("//sectionGroup") as XmlElement;
          XmlElement sectionElement = xmlDoc.CreateElement("section");
          sectionElement.SetAttribute("name", nodeName);
          sectionElement.SetAttribute("type", "System.Configuration.ClientSettingsSection");
          sectionGroupElement.AppendChild(sectionElement);

          //userSettingsに要素を追加
          XmlElement userSettingsElement = xmlDoc.SelectSingleNode("//userSettings") as XmlElement;
          XmlElement userElement = xmlDoc.CreateElement(nodeName);
          userSettingsElement.AppendChild(userElement);

        }
        return xmlDoc;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", xmlDoc);
      }
    }

    /// <summary>
    /// xmlノードから設定値を取得する
    /// </summary>
    /// <param name="node"></param>
    /// <param name="setProp"></param>
    /// <returns></returns>
    private static object GetSetting(System.Xml.XmlNode node, System.Configuration.SettingsProperty setProp)
    {
      CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", node, setProp);
      object settingValue = null;
      try
      {
        if (setProp.SerializeAs.ToString() == "String")
        {
          return node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']").FirstChild.InnerText;
        }
        else
        {
          string strPropType = setProp.PropertyType.ToString();
          string innerXml = node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']").FirstChild.InnerXml;
          var serializer = new System.Xml.Serialization.XmlSerializer(typeof(string[]));
          using (var xtr = new System.Xml.XmlTextReader(innerXml, System.Xml.XmlNodeType.Element, null))
          {
            var str = (string[])serializer.Deserialize(xtr);
            if (strPropType == "System.Collections.Specialized.StringCollection")
            {
              var sc = new System.Collections.Specialized.StringCollection();
              sc.AddRange(str);
              return sc;
            }
            else
            {
              return "";
            }
          }
        }
      }
      catch (Exception)
      {
        if (setProp.DefaultValue != null)
        {
          if (setProp.SerializeAs.ToString() == "String")
          {
            settingValue = setProp.DefaultValue.ToString();
          }
          else
          {
            string strPropType = setProp.PropertyType.ToString();
            string innerXml = setProp.DefaultValue.ToString();
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(string[]));
            using (var xtr = new System.Xml.XmlTextReader(innerXml, System.Xml.XmlNodeType.Element, null))
            {
              var str = (string[])serializer.Deserialize(xtr);
              if (strPropType == "System.Collections.Specialized.StringCollection")
              {
                var sc = new System.Collections.Specialized.StringCollection();
                sc.AddRange(str);
                return sc;
              }
              else
              {
                return "";
              }
            }
          }
        }
        else
        {
          settingValue = "";
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", settingValue);
      }

      return settingValue;
    }


    /// <summary>
    /// xmlノードに設定値をセットする
    /// </summary> 
    /// <param name="node"></param>
    /// <param name="setProp"></param>
    private static void SetSetting(System.Xml.XmlNode node, System.Configuration.SettingsPropertyValue setProp)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", node, setProp);
        XmlNode txtNode = null;
        try
        {
          txtNode = node.SelectSingleNode("//" + node.Name + "/setting[@name='" + setProp.Name + "']").FirstChild;
        }
        catch (Exception e)
        {
          CDtEAnalysis.dumpUnhandledException(e);
          CDtVariableEditorDefines.Logger.LogErrorException(e);
          txtNode = null;
        }
        if (txtNode != null)
        {
          if (setProp.Property.SerializeAs.ToString() == "String")
          {
            txtNode.InnerText = setProp.SerializedValue.ToString();
          }
          else
          {
            txtNode.InnerXml = setProp.SerializedValue.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
          }
        }
        else
        {
          XmlElement xe = xmlDoc.CreateElement("setting");
          xe.SetAttribute("name", setProp.Name);
          if (setProp.Property.SerializeAs.ToString() == "String")
          {
            xe.SetAttribute("serializeAs", "String");
          }
          else
          {
            xe.SetAttribute("serializeAs", "Xml");
          }
          XmlElement cld = xmlDoc.CreateElement("value");
          if (setProp.Property.SerializeAs.ToString() == "String")
          {
            cld.InnerText = setProp.SerializedValue.ToString();
          }
          else
          {
            cld.InnerXml = setProp.SerializedValue.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
          }

          xe.AppendChild(cld);
          node.AppendChild(xe);
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }
  }
}
