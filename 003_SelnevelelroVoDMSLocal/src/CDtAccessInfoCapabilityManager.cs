/*
 * Reads the local library's capability XML and turns it into the capability object that supplies
 * the library settings screen's wording and fixed options. GetCapability stores the term
 * dictionary in a static field and loads the file. For each required element name it calls
 * getElementValue, which takes the first element with that name and looks up its text as a term ID
 * in the stored dictionary. Settings the XML does not carry, such as browse visibility, the
 * test-connection button and the length limits, are filled with fixed values afterwards. Because
 * the dictionary is static, getElementValue only works after GetCapability has set it, and each
 * call replaces it.
 */
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// ローカルライブラリのケーパビリティ情報(AccessInfoCapability.xml)取得クラス
    /// </summary>
    internal sealed class CDtAccessInfoCapabilityManager
    {
        #region Const(Element names)

        /// <summary>[必須] プラグイン名</summary>
        private const string ElementNameDisplayName = "DisplayName";

        /// <summary>[必須] ライブラリパスラベル</summary>
        private const string ElementNameLibraryPathLabel = "LibraryPathLabel";

        /// <summary>[必須] 参照ボタン</summary>
        private const string ElementNameBrowseButton = "BrowseButton";

        /// <summary>[必須] ライブラリ名ラベル</summary>
        private const string ElementNameLibraryNameLabel = "LibraryNameLabel";

        /// <summary>[必須] アイコンイメージラベル</summary>
        private const string ElementNameIconImageLabel = "IconImageLabel";

        /// <summary>[必須] 接続時のアイコンパスラベル</summary>
        private const string ElementNameConnectImageLabel = "ConnectImageLabel";

        /// <summary>[必須] 接続時アイコンの参照ボタン</summary>
        private const string ElementNameConnectImageImportButton = "ConnectImageImportButton";

        /// <summary>[必須] 切断時のアイコンパスラベル</summary>
        private const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";

        /// <summary>[必須] 切断時アイコンの参照ボタン</summary>
        private const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";

        /// <summary>[必須] ライブラリアイコンに戻すボタン</summary>
        private const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";

        /// <summary>[必須] 切断時アイコンに戻すボタン</summary>
        private const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";

        /// <summary>[必須] OKボタン</summary>
        private const string ElementNameOKButton = "OKButton";

        /// <summary>[必須] キャンセルボタン</summary>
        private const string ElementNameCancelButton = "CancelButton";

        /// <summary>[必須] Scaled.xaml 接続時表示名</summary>
        private const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";

        /// <summary>[必須] Scaled.xaml 切断時表示名</summary>
        private const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";

        /// <summary>[必須] Scaled.xaml ボタン設定枠</summary>
        private const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";

        #endregion

        #region Field

        /// <summary>用語リソースDic</summary>
        private static ResourceDictionary s_glResourceDic;

        #endregion

        #region Constructor

        /// <summary>
        /// インスタンスは生成しない。
        /// </summary>
        private CDtAccessInfoCapabilityManager()
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// ケーパビリティ情報を取得する
        /// </summary>
        /// <param name="i_accessInfoCapabilityXml">ケーパビリティのXMLパス</param>
        /// <param name="i_glResourceDic">用語リソースDic</param>
        /// <returns>ケーパビリティ情報</returns>
        /// <exception cref="XmlException">ケーパビリティ情報XMLが不正の場合</exception>
        /// <exception cref="CDtItemNotFoundException">XMLを読めない場合</exception>
        internal static CDtAccessInfoCapability GetCapability(string i_accessInfoCapabilityXml, ResourceDictionary i_glResourceDic)
        {
            // A null dictionary is rejected before anything is stored or loaded, because
            // getElementValue indexes the static field without checking it.
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
            }
            // Kept in a static field so getElementValue can reach it without a parameter; every
            // call overwrites the dictionary left by the previous call.
            s_glResourceDic = i_glResourceDic;

            XmlDocument capXmlDoc = new XmlDocument();
            // Only the load is guarded. A malformed document surfaces as XmlException, and every
            // other failure surfaces as CDtItemNotFoundException, so callers can tell bad content
            // from an unreadable file.
            try
            {
                // FileShare.ReadWrite lets the read succeed while another handle has the file open
                // for writing. The stream is closed as soon as the document is loaded.
                using (FileStream file = File.Open(i_accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // A null or missing path makes File.Open throw a non-XML exception. The
                    // general catch below turns it into CDtItemNotFoundException.
                    capXmlDoc.Load(file);
                }
            }
            catch (XmlException e)
            {
                CDtLogging.LogErrorException(e);
                // The exception is logged and rethrown unchanged, with its original stack.
                throw;
            }
            catch (System.Exception e)
            {
                CDtLogging.LogErrorException(e);
                // The original exception is kept as the inner exception, and the message carries
                // the path that failed.
                throw CDtItemNotFoundException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", i_accessInfoCapabilityXml), e);
            }

            // The local subclass is filled in and handed back as CDtAccessInfoCapability.
            CDtAccessInfoCapabilityLocal capability = new CDtAccessInfoCapabilityLocal();

            // 画面の文言(用語ID)はXMLから取得する
            capability.DisplayName = getElementValue(capXmlDoc, ElementNameDisplayName);
            // Every element is required. The first missing one throws from getElementValue, so no
            // partly filled capability is ever returned.
            capability.LibraryPathLabel = getElementValue(capXmlDoc, ElementNameLibraryPathLabel);
            capability.BrowseButton = getElementValue(capXmlDoc, ElementNameBrowseButton);
            capability.LibraryNameLabel = getElementValue(capXmlDoc, ElementNameLibraryNameLabel);
            capability.IconImageLabel = getElementValue(capXmlDoc, ElementNameIconImageLabel);
            capability.ConnectImageLabel = getElementValue(capXmlDoc, ElementNameConnectImageLabel);
            capability.ConnectImageImportButton = getElementValue(capXmlDoc, ElementNameConnectImageImportButton);
            capability.DisconnectImageLabel = getElementValue(capXmlDoc, ElementNameDisconnectImageLabel);
            capability.DisconnectImageImportButton = getElementValue(capXmlDoc, ElementNameDisconnectImageImportButton);
            capability.DefaultConnectImageButton = getElementValue(capXmlDoc, ElementNameDefaultConnectImageButton);
            capability.DefaultDisconnectImageButton = getElementValue(capXmlDoc, ElementNameDefaultDisconnectImageButton);
            capability.OKButton = getElementValue(capXmlDoc, ElementNameOKButton);
            capability.CancelButton = getElementValue(capXmlDoc, ElementNameCancelButton);
            capability.ScaledImageConnectDisplayName = getElementValue(capXmlDoc, ElementNameScaledImageConnectDisplayName);
            capability.ScaledImageDisconnectDisplayName = getElementValue(capXmlDoc, ElementNameScaledImageDisconnectDisplayName);
            capability.ScaledImageFiltersComboBox = getElementValue(capXmlDoc, ElementNameScaledImageFiltersComboBox);

            // ローカルライブラリ共通情報: パスはフォルダ参照で選び、接続テストはない
            capability.TestConnectionButton = string.Empty;
            // These values are the same for every local library and do not come from the XML. A
            // path and a name can be edited, the browse button is shown, and the test-connection
            // button is hidden with empty text.
            capability.ChangeLibraryPath = true;
            capability.ChangeLibraryName = true;
            capability.DisplayBrowseButton = true;
            capability.DisplayTestConnectionButton = false;
            // Both lengths are fixed at 255 regardless of the XML.
            capability.LibraryPathMaxLength = 255;
            capability.LibraryNameMaxLength = 255;
            // The default connect and disconnect icons come from CDtAccessInfo constants, not from
            // the XML.
            capability.DefaultIconPath_ON = CDtAccessInfo.DEFAULT_ICON_PATH_ON;
            capability.DefaultIconPath_OFF = CDtAccessInfo.DEFAULT_ICON_PATH_OFF;

            return capability;
        }

        /// <summary>
        /// 最初の要素の用語IDを用語辞書で引く。辞書にない用語IDはそのまま返す。
        /// </summary>
        /// <param name="i_capXmlDoc">ケーパビリティ情報XML</param>
        /// <param name="i_elementName">要素名</param>
        /// <returns>文言</returns>
        private static string getElementValue(XmlDocument i_capXmlDoc, string i_elementName)
        {
            // The XmlNodeList indexer returns null when no element matches, which is what the
            // check below relies on. When the name appears more than once, only the first
            // occurrence in document order is used.
            XmlNode node = i_capXmlDoc.GetElementsByTagName(i_elementName)[0];
            if (node == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Element is not found. element=" + i_elementName);
            }

            // InnerXml is taken as the term ID, so any child markup inside the element becomes
            // part of the ID.
            string glId = node.InnerXml;
            // If the dictionary has the ID, its value is returned; otherwise the ID text itself is
            // shown. For example, an element containing ID X with no X key yields "X". A key whose
            // value is not a string yields null through the as cast.
            return (s_glResourceDic[glId] == null) ? glId : s_glResourceDic[glId] as string;
        }

        #endregion
    }
}
