/*
 * Builds the SMB library settings screen's captions and defaults from an XML capability file.
 * GetCapability first stores the caller's ResourceDictionary in a static field, then loads the
 * file and reads the first element of each fixed tag name. Each element's inner markup goes
 * through getGlossaryDicValue, which swaps it for the dictionary entry when one exists. The result
 * is then filled with constant flags, length limits and default icon paths. The static dictionary
 * is shared state: getGlossaryDicValue depends on GetCapability having set it, and each call to
 * GetCapability replaces the dictionary for every lookup that follows. Because the constructor is
 * private, the class is only used through its static members.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// パラメータ管理クラス
    /// </summary>
    class CDtAccessInfoCapabilityManager
    {
        /// <summary>
        /// DisplayNameタグの文言
        /// </summary>
        protected const string ElementNameDisplayName = "DisplayName";

 
        /// <summary>
        /// LibraryPathLabelタグの文言
        /// </summary>
        protected const string ElementNameLibraryPathLabel = "LibraryPathLabel";

        /// <summary>
        /// BrowseButtonタグの文言
        /// </summary>
        protected const string ElementNameBrowseButton = "BrowseButton";


        /// <summary>
        /// LibraryNameLabelタグの文言
        /// </summary>
        protected const string ElementNameLibraryNameLabel = "LibraryNameLabel";
        
        /// <summary>
        /// TestConnectionButtonタグの文言
        /// </summary>
        protected const string ElementNameTestConnectionButton = "TestConnectionButton";

        /// <summary>
        /// IconImageLabelタグの文言
        /// </summary>
        protected const string ElementNameIconImageLabel = "IconImageLabel";
        
        /// <summary>
        /// ConnectImageLabelタグの文言
        /// </summary>
        protected const string ElementNameConnectImageLabel = "ConnectImageLabel";
        
        /// <summary>
        /// ConnectImageImportButtonタグの文言
        /// </summary>
        protected const string ElementNameConnectImageImportButton = "ConnectImageImportButton";
        
        /// <summary>
        /// DisconnectImageLabelタグの文言
        /// </summary>
        protected const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";
        
        /// <summary>
        /// DisconnectImageImportButtonタグの文言
        /// </summary>
        protected const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";
        
        /// <summary>
        /// DefaultConnectImageButtonタグの文言
        /// </summary>
        protected const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";
        
        /// <summary>
        /// DefaultDisconnectImageButtonタグの文言
        /// </summary>
        protected const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";
        
        /// <summary>
        /// OKButtonタグの文言
        /// </summary>
        protected const string ElementNameOKButton = "OKButton";
        
        /// <summary>
        /// CancelButtonタグの文言
        /// </summary>
        protected const string ElementNameCancelButton = "CancelButton";
        
        /// <summary>
        /// ScaledImageConnectDisplayNameタグの文言
        /// </summary>
        protected const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";

        /// <summary>
        /// ScaledImageDisconnectDisplayNameタグの文言
        /// </summary>
        protected const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";
        
        /// <summary>
        /// ScaledImageFiltersComboBoxタグの文言
        /// </summary>
        protected const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";

        /// <summary>
        /// UsedDataBaseCheckBoxタグの文言
        /// </summary>
        protected const string ElementNameUsedDataBaseCheckBox = "UsedDataBaseCheckBox";

        /// <summary>
        /// ElementNameUsedRecycleBinCheckBoxの文言
        /// </summary>
        protected const string ElementNameUsedRecycleBinCheckBox = "UsedRecycleBinCheckBox";

        /// <summary>
        /// ElementNameUsedRecycleBinLabelの文言
        /// </summary>
        protected const string ElementNameUsedRecycleBinLabel = "UsedRecycleBinLabel";

        /// <summary>
        /// ElementNameLocalRecycleBinRadioButtonの文言
        /// </summary>
        protected const string ElementNameLocalRecycleBinRadioButton = "LocalRecycleBinRadioButton";

        /// <summary>
        /// ElementNameNetworkRecycleBinRadioButtonの文言
        /// </summary>
        protected const string ElementNameNetworkRecycleBinRadioButton = "NetworkRecycleBinRadioButton";

        /// <summary>
        /// ICON_LIBRARY_PNG
        /// </summary>
        protected const string ICON_LIBRARY_PNG = "Image\\ico_share_library.png";
        
         /// <summary>
        /// ICON_LIBRARY_OFF_PNG
        /// </summary>
        protected const string ICON_LIBRARY_OFF_PNG = "Image\\ico_share_library_off.png";

        /// <summary>
        /// ResourceDictionary
        /// </summary>
        private static ResourceDictionary s_glResourceDic;
        
        /// <summary>
        /// XML情報から用語を取得する
        /// </summary>
        /// <param name="i_glId">記入文字列</param>
        /// <returns>取得文字列</returns>
        private static string getGlossaryDicValue(string i_glId)
        {
            // A null key is rejected here, before the dictionary is touched. Indexing a
            // ResourceDictionary with a null key would not give a useful result.
            if (i_glId == null)
            {
                // The message carries the method name so the log shows which guard failed. The
                // exception comes from the factory and is thrown directly.
                throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
            }
            
            // The WPF ResourceDictionary indexer returns null for an absent key. In that case the
            // raw tag text is used as the caption, so a tag containing "OK" with no "OK" entry
            // still shows "OK".
            if (s_glResourceDic[i_glId] == null)
            {
                // This fallback also covers a key that is present but mapped to null.
                return i_glId;
            }

            // The `as string` cast gives null, not an exception, when the entry exists but is not
            // a string, such as a brush or style resource. Callers can therefore receive null.
            return s_glResourceDic[i_glId] as string;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAccessInfoCapabilityManager()
        {
            // 処理なし
        }

        /// <summary>
        /// SMBパラメータを取得.
        /// </summary>
        /// <param name="accessInfoCapabilityXml">AccessInfoCap XMLパス</param>
        /// <param name="i_glResourceDic">ResourceDictionaryオブジェクト</param>
        /// <returns>取得パラメータ</returns>
        internal static CDtAccessInfoCapability GetCapability(
            string accessInfoCapabilityXml,
            ResourceDictionary i_glResourceDic)
        {
            // Only the dictionary is checked here. A null or bad file path is not checked; it
            // fails later inside File.Open and ends up in the general catch below.
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
            }

            // This must run before the first getGlossaryDicValue call, because that method indexes
            // this field without a null check.
            s_glResourceDic = i_glResourceDic;

            // The stream is declared outside the using block only so it can be assigned in the
            // using header. The using statement still disposes it once Load returns or throws.
            FileStream stream;
            XmlDocument xmldoc = new XmlDocument();
            XmlNode xmlnode;

            try
            {
                // FileShare.ReadWrite allows the open to succeed even if another process holds the
                // file open for reading or writing, so the read is not blocked by such a process.
                using (stream =
                    File.Open(accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The whole document is parsed in one step. Malformed XML raises XmlException
                    // here, before any element is read.
                    xmldoc.Load(stream);
                }
            }
            catch (XmlException ex)
            {
                // A parse error is logged first.
                CDtLogging.LogErrorException(ex);
                // The bare throw keeps the XmlException's original type and stack trace for the
                // caller. This catch must stay ahead of the System.Exception catch, because C#
                // rejects a catch that an earlier, broader catch would make unreachable.
                throw;
            }
            catch (System.Exception ex)
            {
                // Every other failure lands here, for example a missing file, denied access, or
                // the ArgumentNullException from a null path.
                CDtLogging.LogErrorException(ex);
                // The failure is reported as an item-not-found exception whose message names the
                // path. The original exception is kept as the inner exception, and the invariant
                // culture keeps the message text independent of the user's locale.
                throw CDtItemNotFoundException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", accessInfoCapabilityXml), ex);
            }

            // The concrete SMB type is filled in and returned through the base
            // CDtAccessInfoCapability type.
            var capParam = new CDtAccessInfoCapabilitySMB();

            // DisplayName
            xmlnode = xmldoc.GetElementsByTagName(ElementNameDisplayName)[0];
            // GetElementsByTagName searches the whole document and only the first match is used.
            // If the tag is absent, the list yields null and reading InnerXml throws
            // NullReferenceException. InnerXml keeps child markup and escapes, so "A&amp;B" is
            // looked up as written, not as "A&B".
            capParam.DisplayName = getGlossaryDicValue(xmlnode.InnerXml);

            // LibraryPathLabel
            xmlnode = xmldoc.GetElementsByTagName(ElementNameLibraryPathLabel)[0];
            // Like DisplayName, each caption tag below must exist in the file. A missing tag stops
            // the whole method with a NullReferenceException, and no partial result is returned.
            capParam.LibraryPathLabel = getGlossaryDicValue(xmlnode.InnerXml);

            // BrowseButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameBrowseButton)[0];
            capParam.BrowseButton = getGlossaryDicValue(xmlnode.InnerXml);

            // LibraryNameLabel
            xmlnode = xmldoc.GetElementsByTagName(ElementNameLibraryNameLabel)[0];
            capParam.LibraryNameLabel = getGlossaryDicValue(xmlnode.InnerXml);

            // TestConnectionButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameTestConnectionButton)[0];
            capParam.TestConnectionButton = getGlossaryDicValue(xmlnode.InnerXml);

            // IconImageLabel
            xmlnode = xmldoc.GetElementsByTagName(ElementNameIconImageLabel)[0];
            capParam.IconImageLabel = getGlossaryDicValue(xmlnode.InnerXml);

            // ConnectImageLabel
            xmlnode = xmldoc.GetElementsByTagName(ElementNameConnectImageLabel)[0];
            capParam.ConnectImageLabel = getGlossaryDicValue(xmlnode.InnerXml);

            // ConnectImageImportButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameConnectImageImportButton)[0];
            capParam.ConnectImageImportButton = getGlossaryDicValue(xmlnode.InnerXml);

            // DisconnectImageLabel
            xmlnode = xmldoc.GetElementsByTagName(ElementNameDisconnectImageLabel)[0];
            capParam.DisconnectImageLabel = getGlossaryDicValue(xmlnode.InnerXml);

            // DisconnectImageImportButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameDisconnectImageImportButton)[0];
            capParam.DisconnectImageImportButton = getGlossaryDicValue(xmlnode.InnerXml);

            // DefaultConnectImageButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameDefaultConnectImageButton)[0];
            capParam.DefaultConnectImageButton = getGlossaryDicValue(xmlnode.InnerXml);

            // DefaultDisconnectImageButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameDefaultDisconnectImageButton)[0];
            capParam.DefaultDisconnectImageButton = getGlossaryDicValue(xmlnode.InnerXml);

            // OKButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameOKButton)[0];
            capParam.OKButton = getGlossaryDicValue(xmlnode.InnerXml);

            // CancelButton
            xmlnode = xmldoc.GetElementsByTagName(ElementNameCancelButton)[0];
            capParam.CancelButton = getGlossaryDicValue(xmlnode.InnerXml);

            // ScaledImageConnectDisplayName
            xmlnode = xmldoc.GetElementsByTagName(ElementNameScaledImageConnectDisplayName)[0];
            capParam.ScaledImageConnectDisplayName = getGlossaryDicValue(xmlnode.InnerXml);

            // ScaledImageDisconnectDisplayName
            xmlnode = xmldoc.GetElementsByTagName(ElementNameScaledImageDisconnectDisplayName)[0];
            capParam.ScaledImageDisconnectDisplayName = getGlossaryDicValue(xmlnode.InnerXml);

            // ScaledImageFiltersComboBox
            xmlnode = xmldoc.GetElementsByTagName(ElementNameScaledImageFiltersComboBox)[0];
            // The ScaledImage captions follow the same lookup as the others. Only the first
            // matching element in the document counts, wherever it is nested.
            capParam.ScaledImageFiltersComboBox = getGlossaryDicValue(xmlnode.InnerXml);

            // Editing of the library path and name is always enabled for SMB, whatever the XML
            // contains.
            capParam.ChangeLibraryPath = true;
            capParam.ChangeLibraryName = true;

            // The browse and connection-test buttons are likewise always shown.
            capParam.DisplayBrowseButton = true;
            capParam.DisplayTestConnectionButton = true;

            // ライブラリ参照先の最大文字数
            capParam.LibraryPathMaxLength = 255;

            // ライブラリ名の最大文字数
            capParam.LibraryNameMaxLength = 255;

            // 既定のライブラリアイコンパス ON
            string iconPathON = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\SMB", LocaleType.Current)).Append(Path.DirectorySeparatorChar).Append(ICON_LIBRARY_PNG).ToString();
            // The default "on" icon path is built as the Plugin\SMB common data folder, then a
            // separator, then the relative "Image\ico_share_library.png". For a base folder
            // <base>, this gives <base>\Image\ico_share_library.png. The separator is appended
            // unconditionally, so a base that already ends in one yields a doubled separator.
            capParam.DefaultIconPath_ON = iconPathON;

            // 既定のライブラリアイコンパス OFF
            string iconPathOFF = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\SMB", LocaleType.Current)).Append(Path.DirectorySeparatorChar).Append(ICON_LIBRARY_OFF_PNG).ToString();
            // The "off" icon path is built the same way. It makes a second call to
            // GetCommonAppDataPath with the same arguments.
            capParam.DefaultIconPath_OFF = iconPathOFF;

            // UsedDataBase
            xmlnode = xmldoc.GetElementsByTagName(ElementNameUsedDataBaseCheckBox)[0];
            // The database and recycle-bin checkbox captions are read after the fixed values. They
            // are still required tags, so a missing one makes GetCapability throw before it can
            // return anything.
            capParam.UsedDataBaseCheckBox = getGlossaryDicValue(xmlnode.InnerXml);

            // UsedRecycleBin
            xmlnode = xmldoc.GetElementsByTagName(ElementNameUsedRecycleBinCheckBox)[0];
            // Only the checkbox caption is taken from the XML here.
            capParam.UsedRecycleBinCheckBox = getGlossaryDicValue(xmlnode.InnerXml);

            // 拡張機能ライブラリアイコン
            capParam.DefaultExtensionIconPath_ON = CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_ON;
            // The extension-library and recycle-bin icons are copied from CDtAccessInfo constants.
            // Unlike the two library icons above, they are not built from the plugin data folder.
            capParam.DefaultExtensionIconPath_OFF = CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_OFF;
            // The plain recycle-bin icons come from CDtAccessInfo constants as well.
            capParam.DefaultRecycleBinIconPath_ON = CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_ON;
            capParam.DefaultRecycleBinIconPath_OFF = CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_OFF;
            // The extension recycle-bin pair completes the six icon constants copied from
            // CDtAccessInfo.
            capParam.DefaultExtensionRecycleBinIconPath_ON = CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_ON;
            capParam.DefaultExtensionRecycleBinIconPath_OFF = CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_OFF;

            // The returned object is newly built on each call, so nothing in it is shared with
            // earlier results. The glossary dictionary stays stored in the static field after the
            // call returns.
            return capParam;
        }
    }
}
