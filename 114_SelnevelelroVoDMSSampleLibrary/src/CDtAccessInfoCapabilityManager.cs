using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Exception;
using LocalType = Selnevel.iW.Common.Library.Data.LocaleType;
using System.Windows;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
    /// <summary>
    /// ケーパビリティ情報取得クラス
    /// ケーパビリティ情報取得クラス
    /// Guetting capability information class 
    /// </summary>
    internal class CDtAccessInfoCapabilityManager
    {
        #region Const(Element names)
        /// <summary>
        /// [必須] プラグイン名
        /// [必須] プラグイン名
        /// [Required] Plugin name
        /// </summary>
        protected const string ElementNameDisplayName = "DisplayName";

        /// <summary>
        /// [必須] ライブラリパスラベル
        /// [必須] ライブラリパスラベル 
        /// [Required] Label for Library path
        /// </summary>
        protected const string ElementNameLibraryPathLabel = "LibraryPathLabel";

        /// <summary>
        /// [必須] 参照ボタン
        /// [必須] 参照ボタン
        /// [Required] Browse button
        /// </summary>
        protected const string ElementNameBrowseButton = "BrowseButton";

        /// <summary>
        /// [必須] ライブラリ名ラベル
        /// [必須] ライブラリ名ラベル
        /// [Required] Label for Library name
        /// </summary>
        protected const string ElementNameLibraryNameLabel = "LibraryNameLabel";

        /// <summary>
        /// [必須] アイコンイメージラベル
        /// [必須] アイコンイメージラベル
        /// [Required] Label for Icon image
        /// </summary>
        protected const string ElementNameIconImageLabel = "IconImageLabel";

        /// <summary>
        /// [必須] 接続時のイメージパスラベル
        /// [必須] 接続時のイメージパスラベル
        /// [Required] Label for Connect staus image path
        /// </summary>
        protected const string ElementNameConnectImageLabel = "ConnectImageLabel";

        /// <summary>
        /// [必須] 接続時のイメージ参照ボタン
        /// [必須] 接続時のイメージ参照ボタン
        /// [Required] Connect staus image Browse button 
        /// </summary>
        protected const string ElementNameConnectImageImportButton = "ConnectImageImportButton";

        /// <summary>
        /// [必須] 切断時のイメージパスラベル
        /// [必須] 切断時のイメージパスラベル
        /// [Required] Label for Disconnect staus image path
        /// </summary>
        protected const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";

        /// <summary>
        /// [必須] 切断時のイメージ参照ボタン
        /// [必須] 切断時のイメージ参照ボタン 
        /// [Required] Disconnect staus image Browse button 
        /// </summary>
        protected const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";

        /// <summary>
        /// [必須] 初期アイコンに戻すボタン(接続時)
        /// [必須] 初期アイコンに戻すボタン(接続時)
        /// [Required] Return to default icon button (Connect)
        /// </summary>
        protected const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";

        /// <summary>
        /// [必須] 初期アイコンに戻すボタン(切断時)
        /// [必須] 初期アイコンに戻すボタン(切断時)
        /// [Required] Return to default icon button(Disconnect)
        /// </summary>
        protected const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";

        /// <summary>
        /// [必須] OKボタン
        /// [必須] OKボタン
        /// [Required] OK button
        /// </summary>
        protected const string ElementNameOKButton = "OKButton";

        /// <summary>
        /// [必須] キャンセルボタン
        /// [必須] キャンセルボタン
        /// [Required] Cancel button
        /// </summary>
        protected const string ElementNameCancelButton = "CancelButton";

        /// <summary>
        /// Scaled.xamlの用語キー名: 接続時表示名
        /// Scaled.xamlの用語キー名: 接続時表示名
        /// GlossaryKeyName: Connect staus display name on the Scaled.xaml
        /// </summary>
        protected const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";

        /// <summary>
        /// Scaled.xamlの用語キー名: 切断時表示名
        /// Scaled.xamlの用語キー名: 切断時表示名
        /// GlossaryKeyName: Disconnect staus display name on the Scaled.xaml
        /// </summary>
        protected const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";

        /// <summary>
        /// Scaled.xamlの用語キー名: ラジオボタン ボタン設定枠
        /// Scaled.xamlの用語キー名: ラジオボタン ボタン設定枠
        /// GlossaryKeyName: Radio button Setting button on the Scaled.xaml
        /// </summary>
        protected const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";
        #endregion

        #region Const(Icon Image)
        /// <summary>
        /// このプラグインで使用する標準のライブラリアイコンのパス
        /// このプラグインで使用する標準のライブラリアイコンのパス
        /// Standard library icon path used in this plugin.
        /// </summary>
        protected const string ICON_LIBRARY_PNG = "Image\\ico_library.png";

        /// <summary>
        /// このプラグインで使用する標準の切断中のライブラリアイコンのパス
        /// このプラグインで使用する標準の切断中のライブラリアイコンのパス
        /// Standard disconnecting library icon path used in this plugin.
        /// </summary>
        protected const string ICON_LIBRARY_OFF_PNG = "Image\\ico_library_off.png";
        #endregion

        #region Privete field
        /// <summary>
        /// 用語リソースDic
        /// 用語リソースDic
        /// Glossory resource dic
        /// </summary>
        private static ResourceDictionary s_glResourceDic;
        #endregion

        #region Method
        /// <summary>
        /// 用語辞書から用語を取得する
        /// 用語辞書から用語を取得する
        /// To get the glossary term from the glossary dictionary
        /// </summary>
        /// <param name="i_glId">用語ID  ※必須入力項目</param>
        /// <returns>用語ID</returns>
        private static string getGlossaryDicValue(string i_glId)
        {
            // A null id is refused with CDtDMSException instead of being passed to the dictionary
            // indexer.
            if (i_glId == null)
            {
                throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
            }

            // The ResourceDictionary indexer yields null for an unknown key. In that case the key
            // itself is returned, so a term missing from the glossary shows up as its raw id
            // rather than an empty label.
            if (CDtAccessInfoCapabilityManager.s_glResourceDic[i_glId] == null)
            {
                return i_glId;
            }
            else
            {
                // A value stored under the key that is not a string comes back as null from the as
                // cast.
                return CDtAccessInfoCapabilityManager.s_glResourceDic[i_glId] as string;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// CDtAccessInfoCapabilityManager クラスのインスタンスを初期化する。
        /// </summary>
        private CDtAccessInfoCapabilityManager()
        {
        }
        #endregion

        #region base member

        /// <summary>
        /// ケーパビリティ情報を取得する
        /// ケーパビリティ情報を取得する
        /// Guetting capability infomantion
        /// </summary>
        /// <param name="accessInfoCapabilityXml">ケーパビリティのXMLパス</param>
        /// <param name="i_glResourceDic">用語リソースDic</param>
        /// <returns>ケーパビリティ情報</returns>
        /// <exception cref="XmlException">ケーパビリティ情報XMLが不正の場合</exception>
        /// <exception cref="CDtItemNotFoundException">I/O Exceptionの場合</exception>
        internal static CDtAccessInfoCapability GetCapability(string accessInfoCapabilityXml, ResourceDictionary i_glResourceDic)
        {
            // A null dictionary is rejected up front, since every label below is resolved through
            // it.
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
            }

            // The dictionary is kept in a static field because getGlossaryDicValue reads it from
            // there. It must be assigned before any lookup below, and each call replaces the
            // dictionary left by the previous call.
            s_glResourceDic = i_glResourceDic;
   
            XmlDocument capXmlDoc = new XmlDocument();
            try
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing. The stream is closed before any element is read because the whole
                // document is already loaded.
                using (FileStream file = File.Open(accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    capXmlDoc.Load(file);
                }
            }
            catch (XmlException e)
            {
                // A malformed file is logged and rethrown unchanged, so callers see an
                // XmlException for bad content.
                CDtLogging.LogErrorException(e);
                throw;
            }
            catch (System.Exception e)
            {
                // Every other failure, such as a missing file, a locked file or denied access, is
                // logged and wrapped in CDtItemNotFoundException with the original as inner
                // exception.
                CDtLogging.LogErrorException(e);
                throw CDtItemNotFoundException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", accessInfoCapabilityXml), e);
            }

            // ケーパビリティ情報を作成する
            // ケーパビリティ情報を作成する
            // To create capability infomantion
            CDtAccessInfoCapabilitySample capability = new CDtAccessInfoCapabilitySample();

            #region //---プラグイン名の取得---
            // Each element read below must appear at least once in the file. Only the first match
            // is used, and a missing element leaves a null node whose InnerXml throws. The inner
            // text is a glossary key, which is resolved to the label shown.
            System.Xml.XmlNode pluginNameNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameDisplayName)[0];
            capability.DisplayName = getGlossaryDicValue(pluginNameNode.InnerXml);
            #endregion

            #region //---ライブラリパスラベルの取得---
            System.Xml.XmlNode libraryPathNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameLibraryPathLabel)[0];
            capability.LibraryPathLabel = getGlossaryDicValue(libraryPathNode.InnerXml);
            #endregion

            #region //---参照ボタンの取得---
            System.Xml.XmlNode referenceNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameBrowseButton)[0];
            capability.BrowseButton = getGlossaryDicValue(referenceNode.InnerXml);
            #endregion

            #region //---ライブラリ名ラベルの取得---
            System.Xml.XmlNode libraryNameNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameLibraryNameLabel)[0];
            capability.LibraryNameLabel = getGlossaryDicValue(libraryNameNode.InnerXml);
            #endregion

            #region //---接続テストボタンの取得---
            // This plugin has no connection test, so the label is left empty, in line with
            // DisplayTestConnectionButton being false below.
            capability.TestConnectionButton = "";
            #endregion

            #region //---アイコンイメージラベルの取得---
            System.Xml.XmlNode iconxmlNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameIconImageLabel)[0];
            capability.IconImageLabel = getGlossaryDicValue(iconxmlNode.InnerXml);
            #endregion

            #region //---接続時のアイコンパスラベルの取得---
            System.Xml.XmlNode connxmlNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameConnectImageLabel)[0];
            capability.ConnectImageLabel = getGlossaryDicValue(connxmlNode.InnerXml);
            #endregion

            #region //---接続時アイコンの参照ボタンの取得---
            System.Xml.XmlNode conIconImportNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameConnectImageImportButton)[0];
            capability.ConnectImageImportButton = getGlossaryDicValue(conIconImportNode.InnerXml);
            #endregion

            #region //---切断時のアイコンパスラベルの取得---
            System.Xml.XmlNode discXmlNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameDisconnectImageLabel)[0];
            capability.DisconnectImageLabel = getGlossaryDicValue(discXmlNode.InnerXml);
            #endregion

            #region //---切断時アイコンの参照ボタンの取得---
            System.Xml.XmlNode disIconImportNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameDisconnectImageImportButton)[0];
            capability.DisconnectImageImportButton = getGlossaryDicValue(disIconImportNode.InnerXml);
            #endregion

            #region //---ライブラリアイコンに戻すボタンの取得---
            System.Xml.XmlNode defaultConIconNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameDefaultConnectImageButton)[0];
            capability.DefaultConnectImageButton = getGlossaryDicValue(defaultConIconNode.InnerXml);
            #endregion

            #region //---切断時電源オフアイコンに戻すボタンの取得---
            System.Xml.XmlNode defaultDisIconNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameDefaultDisconnectImageButton)[0];
            capability.DefaultDisconnectImageButton = getGlossaryDicValue(defaultDisIconNode.InnerXml);
            #endregion

            #region //---OKボタンの取得---
            System.Xml.XmlNode okNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameOKButton)[0];
            capability.OKButton = getGlossaryDicValue(okNode.InnerXml);
            #endregion

            #region //---キャンセルボタンの取得---
            System.Xml.XmlNode cancelNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameCancelButton)[0];
            capability.CancelButton = getGlossaryDicValue(cancelNode.InnerXml);
            #endregion

            #region //---Scaled.xaml 用語キー名: 接続時表示名の取得---
            System.Xml.XmlNode connectTextNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameScaledImageConnectDisplayName)[0];
            capability.ScaledImageConnectDisplayName = getGlossaryDicValue(connectTextNode.InnerXml);
            #endregion

            #region //---Scaled.xaml 用語キー名: 切断時表示名の取得---
            System.Xml.XmlNode disconnectTextNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameScaledImageDisconnectDisplayName)[0];
            capability.ScaledImageDisconnectDisplayName = getGlossaryDicValue(disconnectTextNode.InnerXml);
            #endregion

            #region //---Scaled.xaml 用語キー名: ラジオボタン ボタン設定枠の取得---
            System.Xml.XmlNode buttonConfigurationNode = capXmlDoc.GetElementsByTagName(CDtAccessInfoCapabilityManager.ElementNameScaledImageFiltersComboBox)[0];
            capability.ScaledImageFiltersComboBox = getGlossaryDicValue(buttonConfigurationNode.InnerXml);
            #endregion

            #region //---サンプルライブラリ共通情報を設定---
            // ライブラリパスを変更できるか
            capability.ChangeLibraryPath = false;

            // ライブラリ名を変更できるか
            capability.ChangeLibraryName = true;

            // 参照ボタンが表示されるか
            capability.DisplayBrowseButton = true;

            // 接続テストボタンが表示されるか
            capability.DisplayTestConnectionButton = false;

            // ライブラリパスの文字列制約
            capability.LibraryPathMaxLength = 255;

            // ライブラリ名の文字列制約
            capability.LibraryNameMaxLength = 255;

            // 接続時のアイコンパスの規定値
            string iconPath = new System.Text.StringBuilder(CIwAppEnvironment.GetCommonAppDataPath("Plugin\\Sample", LocalType.Current))
                .Append(Path.DirectorySeparatorChar).Append(ICON_LIBRARY_PNG).ToString();
            // The default icons live under the plugin folder in the common application data area.
            // For example, <plugin data folder>\Image\ico_library.png is the connected icon and
            // ...\Image\ico_library_off.png below is the disconnected one. The folder string here
            // must stay equal to PLUGIN_FOLDER in CDtAccessInfo, where the capability file itself
            // is looked up.
            capability.DefaultIconPath_ON = iconPath;

            // 切断時のアイコンパスの規定値
            string offIconPath = new System.Text.StringBuilder(CIwAppEnvironment.GetCommonAppDataPath("Plugin\\Sample", LocalType.Current))
                .Append(Path.DirectorySeparatorChar).Append(ICON_LIBRARY_OFF_PNG).ToString();
            capability.DefaultIconPath_OFF = offIconPath;

            // DocuWorksキャビネットのライブラリフォルダ名
            capability.DefaultLibraryFolderName = getGlossaryDicValue("GL_NAV_0016_0007");
            #endregion

            // The remaining values are fixed by the plugin rather than read from the file. The
            // path cannot be edited but the name can, a browse button is shown and no test button,
            // and both fields allow up to 255 characters. The default folder name uses glossary
            // key GL_NAV_0016_0007, the same key CDtAccessInfo uses to name the sample library
            // folder.
            return capability;
        }
        #endregion
    }
}
