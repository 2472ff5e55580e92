/*
 * Reads and writes the file that stores the list of header/footer favourites. WriteFile keeps the
 * given list in a field and passes this object, as an IDtXmlSerializable, to CDtXmlSerializer
 * under the list element. SerializeXml emits a Version element and then one element per favourite,
 * after making that favourite's image paths relative. ReadFile opens the file and hands the list
 * node to DeserializeXml, which checks the version, rebuilds each favourite and makes its image
 * paths absolute again. ReadFile then packs the version flags and the list into a result object
 * and clears the field.
 */
namespace Selnevel.elroVo.Binder.Common
{
    using Selnevel.iW.Common.Library.Exception;
    using Selnevel.elroVo.DocumentModel.Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// ヘッダーフッターお気に入りファイルのデータ
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "list is reference object, not disposable object")]
    [Serializable]
    internal class CDtHeaderFooterCustomSettingsFile : IDtXmlSerializable
    {
        #region 変数

        // [起動時間短縮]出荷時と異なった再描画が発生する場合は、以下の値を上位バージョンに変更を行う

        /// <summary>
        /// ヘッダーフッターお気に入りファイルの最新の「正の整数の主要なバージョン番号」
        /// </summary>
        private const int LATEST_MAJOR_VERSION = 1;

        /// <summary>
        /// ヘッダーフッターお気に入りファイルの最新の「正の整数の副バージョン番号」
        /// </summary>
        private const int LATEST_MINOR_VERSION = 0;

        /// <summary>
        /// ヘッダーフッターお気に入りファイルの属性に設定している「ファイルのバージョン」のXMLタグ名
        /// </summary>
        private const string XML_ELEMENT_NAME_VERSION = "Version";

        /// <summary>
        /// ヘッダーフッターお気に入りファイルのルートXMLのタグ名
        /// </summary>
        private const string XML_ELEMENT_NAME_ROOT = "HeaderFooterCustomSettings";

        /// <summary>
        /// ヘッダーフッターお気に入りファイルのヘッダー・フッターお気に入りの設定情報を示すリストのタグ名
        /// </summary>
        private const string XML_ELEMENT_NAME_HEADER_FOOTER_CUSTOM_SETTINGS_LIST = "HeaderFooterCustomSettingsList";

        /// <summary>
        /// ヘッダー・フッターお気に入りの設定情報のタグ名
        /// </summary>
        private const string XML_ELEMENT_NAME_HEADER_FOOTER_CUSTOM_SETTINGS = "HeaderFooterCustomSettings";

        /// <summary>
        /// ヘッダー・フッターお気に入りの設定情報のリスト<br/>
        /// 書込み時にセット、読込み時にセットされます。
        /// </summary>
        private IList<CDtHeaderFooterCustomSettings> m_headerFooterCustomSettingsList;

        /// <summary>
        /// 最後に読み込んだファイルのVersion情報
        /// </summary>
        private Version m_readFileVersion;
        #endregion 変数

        #region コンストラクタ

        /// <summary>
        /// 初期化クラス
        /// </summary>
        public CDtHeaderFooterCustomSettingsFile()
        {
            // Both fields stay null until ReadFile or WriteFile sets them; they carry data only
            // between those calls and the serialize methods they lead to.
            this.m_headerFooterCustomSettingsList = null;
            this.m_readFileVersion = null;
        }
        #endregion コンストラクタ

        #region 関数

        /// <summary>
        /// ファイルからの読込み
        /// </summary>
        /// <param name="i_headerFooterCustomSettingsFile">ヘッダー・フッターお気に入りの設定情報を保存したファイル名(フルパス)</param>
        /// <returns>ファイルからの読み取り結果を返します</returns>
        public CDtHeaderFooterCustomSettingsFileReadResult ReadFile(string i_headerFooterCustomSettingsFile)
        {
            // existFileFlag becomes true only when the file exists and Open returns a node.
            // Otherwise the result carries no list, and both flags are false.
            bool existFileFlag = false;
            if (File.Exists(i_headerFooterCustomSettingsFile))
            {
                XmlNode node = CDtXmlSerializer.Open(i_headerFooterCustomSettingsFile);
                if (node != null)
                {
                    existFileFlag = true;

                    string headerFooterCustomSettingsListNodeName = XML_ELEMENT_NAME_ROOT + "/" + XML_ELEMENT_NAME_HEADER_FOOTER_CUSTOM_SETTINGS_LIST;
                    XmlNode headerFooterCustomSettingsListNode;
                    // This XPath is relative to the opened node: the root element, then the list
                    // element under it.
                    headerFooterCustomSettingsListNode = node.SelectSingleNode(headerFooterCustomSettingsListNodeName);
                    if(headerFooterCustomSettingsListNode != null)
                    {
                        // DeserializeXml sets both the version and the list. A missing or
                        // malformed Version makes it throw, and that exception leaves ReadFile.
                        DeserializeXml(headerFooterCustomSettingsListNode);
                    }
                    else
                    {
                        // A file without a list element counts as an empty list at the latest
                        // version, so both result flags end up false.
                        this.m_readFileVersion = new Version(LATEST_MAJOR_VERSION, LATEST_MINOR_VERSION);
                        this.m_headerFooterCustomSettingsList = new List<CDtHeaderFooterCustomSettings>();
                    }
                }
            }

            CDtHeaderFooterCustomSettingsFileReadResult retResult = null;
            if (existFileFlag)
            {
                bool isUpperMajorVersion = false;
                // A major version above 1, such as "2.0", sets this flag. In that case
                // DeserializeXml read no favourites, so the list is empty.
                if (LATEST_MAJOR_VERSION < this.m_readFileVersion.Major)
                {
                    isUpperMajorVersion = true;
                }

                bool needUpdateFileContain = false;
                // This flag is set when the major is not above 1 and the minor is above 0. "1.3"
                // gives true, and so does "0.5", because only the minor is compared here; "1.0"
                // gives false.
                if (!isUpperMajorVersion && LATEST_MINOR_VERSION < this.m_readFileVersion.Minor)
                {
                    needUpdateFileContain = true;
                }
                retResult = new CDtHeaderFooterCustomSettingsFileReadResult(isUpperMajorVersion, needUpdateFileContain, this.m_headerFooterCustomSettingsList);

                //非常に参照カウント数が多くなる可能性があるので、一時的な使用後にはクリアしてください
                this.m_headerFooterCustomSettingsList.Clear();
                // After the result is built, the field is emptied and dropped, so this object
                // holds no favourites between calls.
                this.m_headerFooterCustomSettingsList = null;
            }
            else
            {
                //ファイル自体が存在しない場合は、設定情報なしで返します
                retResult = new CDtHeaderFooterCustomSettingsFileReadResult(false, false, null);
            }

            return retResult;
        }

        /// <summary>
        /// ファイルへの書き込み
        /// </summary>
        /// <param name="i_headerFooterCustomSettingsFile">ヘッダー・フッターお気に入りの設定情報を保存したファイル名(フルパス)</param>
        /// <param name="i_outputHeaderFooterCustomSettingsList">出力対象リスト</param>
        public void WriteFile(string i_headerFooterCustomSettingsFile, IList<CDtHeaderFooterCustomSettings> i_outputHeaderFooterCustomSettingsList)
        {
            // The caller's list is stored as given, not copied, for SerializeXml to read. The last
            // read version is cleared because it does not apply to writing.
            this.m_headerFooterCustomSettingsList = i_outputHeaderFooterCustomSettingsList;
            this.m_readFileVersion = null;
            try
            {
                StringBuilder buf = new StringBuilder();
                // This object is written under the list element, and Save wraps it in the root
                // element; together they form the path that ReadFile's XPath looks for.
                buf.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_HEADER_FOOTER_CUSTOM_SETTINGS_LIST, this));
                CDtXmlSerializer.Save(i_headerFooterCustomSettingsFile, XML_ELEMENT_NAME_ROOT, buf.ToString());
            }
            catch (CIwDiskfullException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A full disk reaches callers as CDtDiskNoSpaceException; other failures pass
                // through unchanged.
                throw new CDtDiskNoSpaceException("HD容量不足", ex);
            }
        }

        /// <summary>
        /// このクラスの情報を文字列に変換
        /// </summary>
        /// <returns>変換済み文字列</returns>
        public string SerializeXml()
        {
            StringBuilder buf = null;

            try
            {
                buf = new StringBuilder();
                // The latest version, written as "1.0", is stored whatever version was read
                // before.
                Version version = new Version(LATEST_MAJOR_VERSION,LATEST_MINOR_VERSION);
                buf.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_VERSION, version.ToString()));

                // A null list writes only the version, which ReadFile later reads back as an empty
                // list.
                if (this.m_headerFooterCustomSettingsList != null)
                {
                    foreach (CDtHeaderFooterCustomSettings item in this.m_headerFooterCustomSettingsList)
                    {
                        // シリアライズされるので、相対パスに変更
                        CDtHeaderFooterImageCoordinator.SetHeaderFooterImageFileSaveDirectoryPath(
                            Path.GetDirectoryName(CDtHeaderFooterCustomSettingsManager.GetHeaderFooterCustomSettingsImageDirectoryPath()),
                            item.LayoutedPageHeaderFooter,
                            item.DocumentPageHeaderFooter);

                        // Each favourite's image paths are adjusted against the parent of the
                        // favourites image folder just before it is written. DeserializeXml
                        // converts them back using the same base.
                        buf.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_HEADER_FOOTER_CUSTOM_SETTINGS, item));
                    }
                }

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return buf.ToString();
        }

        /// <summary>
        /// 文字列から情報を復元
        /// </summary>
        /// <param name="i_element">対象ノード</param>
        public void DeserializeXml(XmlNode i_element)
        {
            //事前にNULLチェック。アプリの動作に関わるので、エラーにしておく
            if (i_element == null)
            {
                // Unlike the favourite class, this throws without writing a log entry.
                ArgumentNullException ex = new ArgumentNullException("i_element", "ヘッダーフッターのお気に入りの設定として不正なNodeが指定されました");
                throw ex;
            }

            // The list is replaced before the version is checked, so any failure below leaves an
            // empty or partly filled list.
            this.m_headerFooterCustomSettingsList = new List<CDtHeaderFooterCustomSettings>();

            // Version
            object obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_VERSION);
            if(obj == null)
            {
                throw new InvalidDataException("Version情報が存在しないXMLから復元しようとしました");
            }

            string version = (string)obj;

            // A malformed version text, such as a bare "1", throws here. A major above 1 leaves
            // the list empty, with only a warning.
            this.m_readFileVersion = new Version(version);
            if (LATEST_MAJOR_VERSION < this.m_readFileVersion.Major)
            {
                CDtDefines.LOGGER.LogWarning("メジャーVersionが上位のデータを読み込もうとしました");
            }
            else
            {
                // HeaderFooterCustomSettingsList
                for (XmlNode child = i_element.FirstChild; child != null; child = child.NextSibling)
                {
                    // Only element children named HeaderFooterCustomSettings become favourites,
                    // kept in document order; all other nodes are skipped.
                    if (child.NodeType == XmlNodeType.Element &&
                        child.Name == XML_ELEMENT_NAME_HEADER_FOOTER_CUSTOM_SETTINGS)
                    {
                        CDtHeaderFooterCustomSettings offlineCoinFmt = new CDtHeaderFooterCustomSettings();
                        // Each favourite reads its values through its own helper mapping. The
                        // conversion below then restores absolute image paths from the relative
                        // ones that SerializeXml wrote.
                        offlineCoinFmt.DeserializeXml(child);

                        CDtHeaderFooterImageCoordinator.ConvertHeaderFooterImageFilePathRelativeToAbsolutely(
                            Path.GetDirectoryName(CDtHeaderFooterCustomSettingsManager.GetHeaderFooterCustomSettingsImageDirectoryPath()),
                            offlineCoinFmt.LayoutedPageHeaderFooter,
                            offlineCoinFmt.DocumentPageHeaderFooter);

                        this.m_headerFooterCustomSettingsList.Add(offlineCoinFmt);
                    }
                }
            }
        }
        #endregion 関数
    }
}
