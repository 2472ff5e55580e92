/*
 * Keeps a registry of user-defined tab definitions, each a name, a Guid, a shape and print
 * settings, both in memory and in an XML settings file, and supports adding, deleting, importing
 * and exporting them. CDtTabCustomData is the value object and maps its four properties to XML
 * elements through a shared list of name pairs. CDtTabCustomDataFile wraps a list of those objects
 * in a version element inside a root element and a list element, and when reading it reports
 * whether the file's major or minor version is above 1.0. CDtTabCustomDataManager owns the
 * in-memory list, checks tab count and name length on add, resolves name clashes and the count
 * limit on import, and writes the list only when Save is called. CDtTabDataManager is a lazily
 * created singleton that runs every instance call under one lock and re-reads the file before
 * handing out the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Security;
using System.Xml;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// タブカスタムデータ.
    /// </summary>
    [Serializable]
    public class CDtTabCustomData
        : IDtXmlSerializable
    {
        /// <summary>
        /// タブデータ要素：タブデータ名称.
        /// </summary>
        private const String XML_ELEMENT_NAME_TABDATA_NAME = "DataName";

        /// <summary>
        /// タブデータ要素：GUID.
        /// </summary>
        private const String XML_ELEMENT_NAME_TABDATA_GUID = "DataId";

        /// <summary>
        /// タブデータ要素：用紙設定.
        /// </summary>
        private const String XML_ELEMENT_NAME_TABDATA_SHAPE       = "Shape";

        /// <summary>
        /// タブデータ要素：印刷設定.
        /// </summary>
        private const String XML_ELEMENT_NAME_TABDATA_PRINTSETTINGS = "PrintSettings";

        /// <summary>
        /// タブ名称.
        /// </summary>
        private String _dataName;
        /// <summary>
        /// タブ名称.
        /// </summary>
        public String DataName
        {
            get
            {
                return _dataName;
            }
            set
            {
                // Null is refused here, but an empty string is accepted; AddCustomTabData checks
                // only the upper length bound.
                if (value == null)
                {
                    throw new InvalidDataException("カスタムタブ名称にnull指定は出来ません.");
                }

                _dataName = value;
            }
        }

        /// <summary>
        /// GUID.
        /// </summary>
        public Guid DataId
        {
            // There is no validation, so Guid.Empty is allowed; it is what the default constructor
            // leaves until AddCustomTabData assigns a new Guid to the registered copy.
            get;
            set;
        }

        /// <summary>
        /// タブ形状.
        /// </summary>
        private CDtTabShape _shape;
        /// <summary>
        /// 用紙設定.
        /// </summary>
        public CDtTabShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // Same null rule as DataName; AddCustomTabData and createCompleteTabData read
                // TabCount, TabFormat, PaperID and the tab rectangles from this object.
                if (value == null)
                {
                    throw new InvalidDataException("カスタムタブ形状にnull指定は出来ません.");
                }

                _shape = value;
            }
        }

        /// <summary>
        /// タブの印刷設定.
        /// </summary>
        private CDtTabPrintSettings _printSettings;
        /// <summary>
        /// 印刷設定.
        /// </summary>
        public CDtTabPrintSettings PrintSettings
        {
            get
            {
                return _printSettings;
            }
            set
            {
                // Null is refused, matching Shape, so IsSameSettingData and GetHashCode see a
                // value here for objects built through these setters.
                if (value == null)
                {
                    throw new InvalidDataException("カスタムタブの印刷設定にnull指定は出来ません.");
                }

                _printSettings = value;
            }
        }

        /// <summary>
        /// 既定コンストラクタ.
        /// </summary>
        public CDtTabCustomData()
        {
            // Each assignment goes through the validating setters, so an instance from this
            // constructor starts with an empty name, an empty Guid and new default shape and print
            // settings; CDtTabDataManager.CreateEmptyTabCustomData hands out exactly this state.
            this.DataName = String.Empty;
            DataId = Guid.Empty;
            Shape = new CDtTabShape();
            this.PrintSettings = new CDtTabPrintSettings();
        }

        /// <summary>
        /// 指定のメンバを持つオブジェクトを生成.
        /// </summary>
        /// <param name="i_dataName">タブ名称.</param>
        /// <param name="i_dataId">Id.</param>
        /// <param name="i_tabShape">タブ形状.</param>
        /// <param name="i_printSettings">印刷設定.</param>
        public CDtTabCustomData(String i_dataName, Guid i_dataId, CDtTabShape i_tabShape, CDtTabPrintSettings i_printSettings)
        {
            // A null name, shape or print settings is passed on to the setter, which throws
            // InvalidDataException, so this constructor never yields an object with null members.
            // Non-null shape and print settings are stored as what their Clone methods return, and
            // the name goes through String.Copy rather than keeping the caller's reference.
            this.DataName = (i_dataName == null) ? null : String.Copy(i_dataName);
            this.DataId = i_dataId;
            this.Shape = (i_tabShape == null) ? null : i_tabShape.Clone();
            this.PrintSettings = (i_printSettings == null) ? null : i_printSettings.Clone();
        }

        /// <summary>
        /// 文字列表現の取得.
        /// </summary>
        /// <returns>文字列表現.</returns>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            // object.ToString on the base gives the type's full name, and the XML element-name
            // constants are reused as field labels, e.g. "Base: ..., DataName: A, DataId: ...,
            // Shape: ..., PrintSettings: ...".
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_TABDATA_NAME, this.DataName);
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_TABDATA_GUID, this.DataId);
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_TABDATA_SHAPE, this.Shape);
            buffer.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_TABDATA_PRINTSETTINGS, this.PrintSettings);
            return buffer.ToString();
        }

        /// <summary>
        /// 同一性の判定.
        /// </summary>
        /// <param name="obj">比較対象.</param>
        /// <returns>同一性.</returns>
        public override bool Equals(object obj)
        {
            // The checks run as a chain: type, then DataId, then DataName, then shape and print
            // settings. Each later step runs only while result is still true, so a null or foreign
            // obj stops before compareObject is touched.
            bool result = true;

            CDtTabCustomData compareObject = obj as CDtTabCustomData;
            if (compareObject == null)
            {
                result = false;
            }

            if (result)
            {
                result = this.DataId.Equals(compareObject.DataId);
            }

            if (result)
            {
                // String.Equals is ordinal and case-sensitive, so "Tab" and "tab" are different
                // names.
                result = String.Equals(this.DataName, compareObject.DataName);
            }

            if (result)
            {
                result = IsSameSettingData(compareObject);
            }

            return result;
        }

        /// <summary>
        /// ハッシュ値の取得.
        /// </summary>
        /// <returns>ハッシュ値.</returns>
        public override int GetHashCode()
        {
            // The hash XORs the same four members that Equals compares, so two equal objects hash
            // alike as long as CDtTabShape and CDtTabPrintSettings keep their own Equals and
            // GetHashCode consistent.
            int result = 0;

            result ^= (this.DataName == null) ? 0 : this.DataName.GetHashCode();
            result ^= this.DataId.GetHashCode();
            result ^= (this.Shape == null) ? 0 : this.Shape.GetHashCode();
            result ^= (this.PrintSettings == null) ? 0 : this.PrintSettings.GetHashCode();

            return result;
        }

        /// <summary>
        /// インスタンスの複製.
        /// </summary>
        /// <returns>複製したオブジェクト.</returns>
        public CDtTabCustomData Clone()
        {
            // Copying goes through the four-argument constructor, so the clone gets a copied name,
            // the same DataId, and cloned shape and print settings; callers that need a new
            // identity, such as AddCustomTabData, overwrite DataId afterwards.
            return new CDtTabCustomData(this.DataName, this.DataId, this.Shape, this.PrintSettings);
        }

        /// <summary>
        /// タブ用紙設定と印刷設定の比較.
        /// </summary>
        /// <param name="i_compareObject">比較対象.</param>
        /// <returns>同じ設定ならtrue.</returns>
        public Boolean IsSameSettingData(CDtTabCustomData i_compareObject)
        {
            // Name and DataId are ignored here; only shape and print settings count. canImport
            // uses this to find registered entries that differ from an imported one at most in
            // name. A null argument throws, while null members on both sides count as equal.
            Boolean result = true;
            if (i_compareObject == null)
            {
                throw new ArgumentNullException("i_compareObject");
            }

            if (result == true)
            {
                if (this.Shape == null)
                {
                    result = (i_compareObject.Shape == null);
                }
                else
                {
                    result = this.Shape.Equals(i_compareObject.Shape);
                }
            }

            if (result == true)
            {
                if (this.PrintSettings == null)
                {
                    result = (i_compareObject.PrintSettings == null);
                }
                else
                {
                    result = this.PrintSettings.Equals(i_compareObject.PrintSettings);
                }
            }

            return result;
        }

        /// <summary>
        /// Xmlへのシリアライズ.
        /// </summary>
        /// <returns>xml文字列.</returns>
        public String SerializeXml()
        {
            // Each mapping pairs an XML element name with a member name, and both strings are the
            // same, so the element names are DataName, DataId, Shape and PrintSettings, matching
            // the property names.
            List<CDtXmlSerializeHelpInformation> settingInformationList = getXmlSerializeInformationList();
            String result = CDtXmlSerializeHelper.Serialize(this, settingInformationList);

            return result;
        }

        /// <summary>
        /// Xmlからのデシリアライズ.
        /// </summary>
        /// <param name="i_element">変換先カスタムタブ属性ノード.</param>
        public void DeserializeXml(XmlNode i_element)
        {
            if (i_element == null)
            {
                // The error is logged before it is thrown, whereas the file class's DeserializeXml
                // throws without logging.
                ArgumentNullException nullEx = new ArgumentNullException("i_element", "カスタムタブデータとして不正なNodeが指定されました");
                CDtDefines.LOGGER.LogError("{0}", nullEx.Message);
                throw nullEx;
            }

            List<CDtXmlSerializeHelpInformation> settingInformationList = getXmlSerializeInformationList();
            // The helper fills this existing instance in place, so callers construct a default
            // object first, as CDtTabCustomDataFile.DeserializeXml does for each CustomTabData
            // element.
            CDtXmlSerializeHelper.Deserialize(i_element, this, settingInformationList);
        }

        /// <summary>
        /// CDtTabCustomDataのメンバとXml要素をマッピングした
        /// 情報リストを取得する
        /// </summary>
        /// <returns>CDtXmlSerializeHelpの情報リスト</returns>
        private static List<CDtXmlSerializeHelpInformation> getXmlSerializeInformationList()
        {
            // A new list is built on every call, in the order name, id, shape, print settings;
            // serialization and deserialization both call this method, so the two use the same
            // element names.
            List<CDtXmlSerializeHelpInformation> result = new List<CDtXmlSerializeHelpInformation>();
            CDtXmlSerializeHelpInformation info;

            info = new CDtXmlSerializeHelpInformation();
            info.XmlElementName = XML_ELEMENT_NAME_TABDATA_NAME;
            info.MemberDataName = XML_ELEMENT_NAME_TABDATA_NAME;
            result.Add(info);

            info = new CDtXmlSerializeHelpInformation();
            info.XmlElementName = XML_ELEMENT_NAME_TABDATA_GUID;
            info.MemberDataName = XML_ELEMENT_NAME_TABDATA_GUID;
            result.Add(info);

            info = new CDtXmlSerializeHelpInformation();
            info.XmlElementName = XML_ELEMENT_NAME_TABDATA_SHAPE;
            info.MemberDataName = XML_ELEMENT_NAME_TABDATA_SHAPE;
            result.Add(info);

            info = new CDtXmlSerializeHelpInformation();
            info.XmlElementName = XML_ELEMENT_NAME_TABDATA_PRINTSETTINGS;
            info.MemberDataName = XML_ELEMENT_NAME_TABDATA_PRINTSETTINGS;
            result.Add(info);

            return result;
        }
    }

    /// <summary>
    /// カスタムタブデータファイル.
    /// </summary>
    [Serializable]
    class CDtTabCustomDataFile
        : IDtXmlSerializable
    {
        /// <summary>
        /// カスタムタブデータファイルの最新のメジャー番号.
        /// </summary>
        private const int LATEST_MAJOR_VERSION = 1;

        /// <summary>
        /// カスタムタブデータファイルの最新のマイナー番号.
        /// </summary>
        private const int LATEST_MINOR_VERSION = 0;

        /// <summary>
        /// XML要素が持つバージョン情報のXML要素名称.
        /// </summary>
        private const String XML_ELEMENT_NAME_VERSION  = "Version";

        /// <summary>
        /// ルート要素.
        /// </summary>
        private const String XML_ELEMENT_NAME_ROOT      = "CustomTabSettings";

        /// <summary>
        /// カスタムタブ登録情報一覧要素.
        /// </summary>
        private const String XML_ELEMENT_NAME_TABDATALIST = "CustomTabDataList";

        /// <summary>
        /// カスタムタブ登録情報要素.
        /// </summary>
        private const String XML_ELEMENT_NAME_TABDATA  = "CustomTabData";

        /// <summary>
        /// 現在メモリに展開されているカスタムタブ登録情報.
        /// </summary>
        private IList<CDtTabCustomData> m_currentCustomTabDataList;

        /// <summary>
        /// 直近読み込み処理のファイルバージョン.
        /// </summary>
        private Version m_readFileVerion;

        /// <summary>
        /// 既定コンストラクタ.
        /// </summary>
        public CDtTabCustomDataFile()
        {
            // Both fields are working state for one ReadFile or WriteFile call. ReadFile fills
            // them through DeserializeXml and then sets the list back to null, and WriteFile sets
            // the list for SerializeXml to read.
            this.m_currentCustomTabDataList = null;
            this.m_readFileVerion = null;
        }

        /// <summary>
        /// カスタムタブ登録情報ファイルから読み込みを行う
        /// </summary>
        /// <param name="i_customTabDataFile">カスタムタブ登録情報ファイルパス</param>
        /// <returns>取得結果</returns>
        public CDtTabCustomDataFileReadResult ReadFile(String i_customTabDataFile)
        {
            // isExistXmlFile becomes true only when the file exists and CDtXmlSerializer.Open
            // returns a root node; otherwise the result carries no flags and a null list.
            Boolean isExistXmlFile = false;

            if (File.Exists(i_customTabDataFile))
            {
                XmlNode root = CDtXmlSerializer.Open(i_customTabDataFile);
                if (root != null)
                {
                    isExistXmlFile = true;
                    // The path selects the CustomTabDataList element under the CustomTabSettings
                    // root, the two names WriteFile passes to ToXml and Save.
                    String bodyElementNodePath = String.Format(CultureInfo.CurrentCulture, "{0}/{1}", XML_ELEMENT_NAME_ROOT, XML_ELEMENT_NAME_TABDATALIST);
                    XmlNode bodyElementNode = root.SelectSingleNode(bodyElementNodePath);
                    if (null != bodyElementNode)
                    {
                        // DeserializeXml sets m_readFileVerion and refills
                        // m_currentCustomTabDataList; when the Version element is missing it
                        // throws InvalidDataException, and that exception leaves ReadFile.
                        DeserializeXml(bodyElementNode);
                    }
                    else
                    {
                        // A file without the list element is read as a current-version file with
                        // no entries, so the caller sees no version flag and an empty list.
                        this.m_readFileVerion = new Version(CDtTabCustomDataFile.LATEST_MAJOR_VERSION, CDtTabCustomDataFile.LATEST_MINOR_VERSION);
                        this.m_currentCustomTabDataList = new List<CDtTabCustomData>();
                    }
                }
            }

            CDtTabCustomDataFileReadResult result = null;

            if (isExistXmlFile)
            {
                // 読み込み要求のバージョンが基準を超えている有無
                Boolean isUpperMajorVersion = false;
                // Worked cases: version "2.0" sets isUpperMajorVersion and skips the minor test;
                // "1.3" and also "0.5" have a major not above 1 and a minor above 0, so they set
                // isUpdateFileVersion; "1.0" sets neither.
                if (this.m_readFileVerion.Major > CDtTabCustomDataFile.LATEST_MAJOR_VERSION)
                {
                    isUpperMajorVersion = true;
                }

                // 読み直し要求の有無
                Boolean isUpdateFileVersion = false;
                if (false == isUpperMajorVersion)
                {
                    if (this.m_readFileVerion.Minor > CDtTabCustomDataFile.LATEST_MINOR_VERSION)
                    {
                        isUpdateFileVersion = true;
                    }
                }

                // The result is built while the list still holds the read entries; the field is
                // then cleared and set to null, so this reader holds no tab data after the call.
                result = new CDtTabCustomDataFileReadResult(isUpperMajorVersion, isUpdateFileVersion, this.m_currentCustomTabDataList);

                // メモリ解放
                this.m_currentCustomTabDataList.Clear();
                this.m_currentCustomTabDataList = null;
            }
            else
            {
                // 存在しないのであれば、既定の値を持つ結果情報を返す
                result = new CDtTabCustomDataFileReadResult(false, false, null);
            }

            return result;
        }

        /// <summary>
        /// カスタムタブ登録情報ファイルへの書き込みを行う.
        /// </summary>
        /// <param name="i_customTabDataFile">カスタムタブ登録情報ファイル名.</param>
        /// <param name="i_outputCustomTabDataList">出力対象のカスタムタブ登録情報の一覧.</param>
        public void WriteFile(String i_customTabDataFile, IList<CDtTabCustomData> i_outputCustomTabDataList)
        {
            this.m_currentCustomTabDataList = i_outputCustomTabDataList;
            this.m_readFileVerion = null;
            try
            {
                StringBuilder bodyElementXml = new StringBuilder();
                // ToXml is given this object along with the list element name; SerializeXml below
                // reads m_currentCustomTabDataList, which is why the field is set first.
                bodyElementXml.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_TABDATALIST, this));

                CDtXmlSerializer.Save(i_customTabDataFile, XML_ELEMENT_NAME_ROOT, bodyElementXml.ToString());
            }
            catch (Selnevel.iW.Common.Library.Exception.CIwDiskfullException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Only a disk-full error is translated to CDtDiskNoSpaceException, after logging;
                // any other exception from ToXml or Save propagates unchanged.
                throw new CDtDiskNoSpaceException("HD容量不足", ex);
            }
        }

        /// <summary>
        /// Xmlへのシリアライズ.
        /// </summary>
        /// <returns>xml文字列.</returns>
        public String SerializeXml()
        {
            StringBuilder result = null;
            
            try
            {
                result = new StringBuilder();

                // 書き換え用にバージョン情報を一つ追加
                Version version = new Version(CDtTabCustomDataFile.LATEST_MAJOR_VERSION, CDtTabCustomDataFile.LATEST_MINOR_VERSION);
                // Version(1, 0).ToString() gives "1.0", so every file written here reads back
                // through ReadFile with neither version flag set.
                result.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_VERSION, version.ToString()));

                // A null list yields a body holding only the Version element; otherwise one
                // CustomTabData element is appended per entry, in list order.
                if (m_currentCustomTabDataList != null)
                {
                    foreach (CDtTabCustomData info in this.m_currentCustomTabDataList)
                    {
                        result.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_TABDATA, info));
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // throw; rethrows the same exception with its stack trace after it has been
                // logged.
                throw;
            }

            return result.ToString();
        }

        /// <summary>
        /// Xmlからのデシリアライズ.
        /// </summary>
        /// <param name="i_element">変換先Xml要素.</param>
        public void DeserializeXml(XmlNode i_element)
        {
            if (i_element == null)
            {
                throw new ArgumentNullException("i_element", "カスタムタブデータとして不正なNodeが指定されました");
            }

            // The list is replaced before any check, so after a missing-version exception or the
            // newer-major return the list is empty rather than holding the entries of an earlier
            // read.
            this.m_currentCustomTabDataList = new List<CDtTabCustomData>();

            // バージョン属性要素
            object xmlVesionWrapper = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_VERSION);
            if (xmlVesionWrapper == null)
            {
                throw new InvalidDataException("Version情報が存在しないXMLから復元しようとしました");
            }
            String xmlVersion = (string)xmlVesionWrapper;
            // The Version constructor needs at least major and minor parts, e.g. "1.0"; a value
            // such as "1" or "abc" throws here and ends the read.
            this.m_readFileVerion = new Version(xmlVersion);

            if (this.m_readFileVerion.Major > CDtTabCustomDataFile.LATEST_MAJOR_VERSION)
            {
                CDtDefines.LOGGER.LogWarning("メジャーVersionが上位のデータを読み込もうとしました");
                // A newer major version is not parsed further: the list stays empty and ReadFile
                // reports isUpperMajorVersion.
                return;
            }

            // カスタムタブデータを読み込む
            XmlNode child = i_element.FirstChild;
            while (child != null)
            {
                // Only direct children are walked. Text, whitespace and comment nodes, and
                // elements with other names such as Version, are skipped.
                if (child.NodeType == XmlNodeType.Element && child.Name == XML_ELEMENT_NAME_TABDATA)
                {
                    CDtTabCustomData info = new CDtTabCustomData();
                    info.DeserializeXml(child);
                    // Entries are added in document order, and duplicates in the file are kept as
                    // separate entries.
                    this.m_currentCustomTabDataList.Add(info);
                }

                child = child.NextSibling;
            }
        }
    }

    /// <summary>
    /// タブカスタムデータ管理.
    /// </summary>
    public class CDtTabCustomDataManager
    {
        /// <summary>
        /// 登録数上限.
        /// </summary>
        internal const int GREATEST_REGISTRATION_COUNT = 10;

        /// <summary>
        /// 名称の最大文字長.
        /// </summary>
        internal const int GREATEST_DATA_NAME_LENGTH = 31;

        /// <summary>
        /// 山数下限値.
        /// </summary>
        private const int TAB_COUNT_MIN = 2;

        /// <summary>
        /// 山数上限値.
        /// </summary>
        private const int TAB_COUNT_MAX = 12;

        /// <summary>
        /// カスタムタブデータ一覧.
        /// </summary>
        private List<CDtTabCustomData> _customTabDataList;

        /// <summary>
        /// 公開用カスタムデータ.
        /// </summary>
        public ReadOnlyCollection<CDtTabCustomData> CustomTabDataList
        {
            get
            {
                // AsReadOnly wraps the live list, so the wrapper shows later Add and Delete
                // changes. ReadCustomTabDataFile and ImportFile assign a new list, after which
                // wrappers taken earlier keep showing the old one.
                return _customTabDataList.AsReadOnly();
            }
        }

        /// <summary>
        /// 既定コンストラクタ.
        /// </summary>
        internal CDtTabCustomDataManager()
        {
            // Construction reads the file immediately, so _customTabDataList is set before any
            // other member can use it.
            ReadCustomTabDataFile();
        }

        /// <summary>
        /// カスタムタブデータをファイルから読み込む.
        /// </summary>
        public void ReadCustomTabDataFile()
        {
            String customTabDataFilePath = getCustomTabDataFilePath();
            if (File.Exists(customTabDataFilePath))
            {
                CDtTabCustomDataFile customTabDataFile = new CDtTabCustomDataFile();
                CDtTabCustomDataFileReadResult readResult = customTabDataFile.ReadFile(customTabDataFilePath);
                // The read entries are copied into a list the manager owns. Any in-memory changes
                // made before this call are dropped, because the list is replaced rather than
                // merged.
                this._customTabDataList = new List<CDtTabCustomData>(readResult.CustamTabDataList);
            }
            else
            {
                // Without a file the manager starts empty, and nothing is written until Save.
                this._customTabDataList = new List<CDtTabCustomData>();
            }
        }

        /// <summary>
        /// カスタムタブ情報の追加.
        /// </summary>
        /// <param name="i_addTabData">追加対象.</param>
        /// <returns>新規属性データの属性リストId.</returns>
        public Guid AddCustomTabData(CDtTabCustomData i_addTabData)
        {
            // Checks run in this order and the first failure throws: null argument, null shape,
            // null print settings, non-custom format, tab count outside 2..12 inclusive, name over
            // 31 characters. Example: TabCount 12 with a 31-character name passes, while TabCount
            // 13 or a 32-character name throws. Name uniqueness and the registration limit are not
            // checked here.
            if (i_addTabData == null)
            {
                throw new ArgumentNullException("i_addTabData");
            }

            if (i_addTabData.Shape == null)
            {
                throw new InvalidDataException("追加するタブの形状データが存在しません.");
            }

            if (i_addTabData.PrintSettings == null)
            {
                throw new InvalidDataException("追加するタブの印刷設定が存在しません.");
            }

            if (i_addTabData.Shape.TabFormat != DtTabPaperFormat.CustomTab)
            {
                throw new InvalidDataException("カスタム以外の定義が指定されています.");
            }

            // 数値妥当性チェック
            if ((i_addTabData.Shape.TabCount < TAB_COUNT_MIN) || (i_addTabData.Shape.TabCount > TAB_COUNT_MAX))
            {
                throw new InvalidDataException(String.Format(CultureInfo.InvariantCulture, "タブ山数は{0}～{1}の範囲で指定してください.", TAB_COUNT_MIN, TAB_COUNT_MAX));
            }

            // 登録情報の文字長制限チェック
            if (i_addTabData.DataName.Length > GREATEST_DATA_NAME_LENGTH)
            {
                // A dedicated exception type lets callers tell an over-long name apart from the
                // InvalidDataException cases above.
                CDtTabCustomNameOverLengthException overLengthException = new CDtTabCustomNameOverLengthException("カスタムタブデータの名称が長すぎます.");
                throw overLengthException;
            }

            // 整合性、妥当性チェック済時点でコピーを作成し、そこに登録IDを指定
            CDtTabCustomData registrationTabCustomData = i_addTabData.Clone();
            // The stored object is a clone with a fresh Guid, so the caller's instance is not the
            // one in the list and its own DataId is ignored. The new Guid is returned for later
            // delete or export calls.
            registrationTabCustomData.DataId = Guid.NewGuid();

            // The addition is in memory only; Save writes it to the settings file.
            this._customTabDataList.Add(registrationTabCustomData);

            return registrationTabCustomData.DataId;
        }

        /// <summary>
        /// カスタムタブ情報の削除.
        /// </summary>
        /// <param name="i_targetTabDataIds">削除対象のカスタムタブIDリスト</param>
        public void DeleteCustomTabData(IList<Guid> i_targetTabDataIds)
        {
            // Deletion is two-pass. Every id is looked up first, so one unknown id throws
            // ArgumentException before anything is removed and the list is left unchanged.
            if (i_targetTabDataIds == null)
            {
                throw new ArgumentNullException("i_targetTabDataIds");
            }

            foreach (Guid value in i_targetTabDataIds)
            {
                Boolean isMatchGuidDataExist = false;
                foreach (CDtTabCustomData _tabData in this._customTabDataList)
                {
                    if (_tabData.DataId.Equals(value))
                    {
                        isMatchGuidDataExist = true;
                        break;
                    }
                }

                if (isMatchGuidDataExist == false)
                {
                    throw new ArgumentException("存在しないカスタムタブデータの削除要求がありました.", "i_targetTabDataIds");
                }
            }

            // 二重ループで存在チェックを行っており、対象が存在しない場合は例外としているので、
            // ここでは問題なく削除できる
            foreach (Guid value in i_targetTabDataIds)
            {
                foreach (CDtTabCustomData _tabData in this._customTabDataList)
                {
                    if (_tabData.DataId.Equals(value))
                    {
                        // The break right after Remove is required, because continuing a foreach
                        // over a List that was just modified would throw
                        // InvalidOperationException. A duplicate id in the input finds nothing the
                        // second time and is skipped.
                        this._customTabDataList.Remove(_tabData);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 指定されたパスのファイルから展開したタブカスタムデータを読み込む.
        /// </summary>
        /// <param name="i_importFilePath">読み込み対象ファイル.</param>
        /// <returns>インポート結果</returns>
        public CDtTabCustomDataImportResult ImportFile(String i_importFilePath)
        {
            // The flags below describe why an import did or did not happen. Nothing is written to
            // disk here, so Save has to follow to keep the result.
            if (i_importFilePath == null)
            {
                throw new ArgumentNullException("i_importFilePath");
            }

            if (File.Exists(i_importFilePath) == false)
            {
                throw new ArgumentException("インポート対象のカスタムタブファイルが存在しません.", "i_importFilePath");
            }

            // ファイル取得
            CDtTabCustomDataFileReadResult readFileResult = null;
            CDtTabCustomDataFile customTabDataFile = new CDtTabCustomDataFile();
            // ReadFile reports a newer major version with an empty list, because DeserializeXml
            // returns before reading entries; such a file therefore sets both isUpperMajorVersion
            // and the empty-file flags below.
            readFileResult = customTabDataFile.ReadFile(i_importFilePath);

            // ファイル取得結果の分析
            Boolean needFileImport = true;  // インポート可能な情報を一つでも含むならtrueにする.
            Boolean isUpperMajorVersion = false;
            Boolean isNotExistCanImportData = false;
            Boolean isEmptyExportFile = false;
            Boolean isOverGreatestDataNameLength = false;

            if (readFileResult.IsUpperMajorVersion == true)
            {
                isUpperMajorVersion = true;
                needFileImport = false;
            }
            // An empty or newer-major file sets needFileImport to false and skips all further
            // checks, leaving ImportedDataIds empty.
            if (readFileResult.CustamTabDataList.Count == 0)
            {
                isNotExistCanImportData = true;
                isEmptyExportFile = true;
                needFileImport = false;
            }

            Boolean isOverGreatestRegistrationCount = false;
            List<Guid> addCustomTabDataIds = new List<Guid>();

            if (needFileImport == true)
            {
                // 既存の登録情報とインポート情報を比較し、被らない情報を展開する
                List<CDtTabCustomData> copyCustomTabDataList = new List<CDtTabCustomData>();
                foreach (CDtTabCustomData readCustomTabData in readFileResult.CustamTabDataList)
                {
                    // canImport returns false when a registered entry has the same settings and
                    // the same name, or when renaming would end on such an entry; these candidates
                    // are dropped without a flag of their own.
                    Boolean import = canImport(readCustomTabData, false);
                    if (import == true)
                    {
                        CDtTabCustomData copyCustomTabData = readCustomTabData.Clone();
                        if (!this.isUniqueDataName(copyCustomTabData.DataName))
                        {
                            // A name clash is settled by appending "(n)": for example, "Index"
                            // becomes "Index(2)" when "Index" and "Index(1)" are both registered.
                            // Uniqueness is checked against the registered list only.
                            copyCustomTabData.DataName = CreateUniqueDataName(copyCustomTabData.DataName);
                            // The suffix can push a valid name past 31 characters: a 30-character
                            // name becomes 33 characters with "(1)", and the candidate is dropped
                            // with the over-length flag set.
                            if (copyCustomTabData.DataName.Length > CDtTabCustomDataManager.GREATEST_DATA_NAME_LENGTH)
                            {
                                import = false;
                                isOverGreatestDataNameLength = true;
                            }
                            else
                            {
                                // Only renamed candidates get a new Guid; a candidate that keeps
                                // its name keeps the DataId stored in the file.
                                copyCustomTabData.DataId = Guid.NewGuid();
                            }
                        }

                        if (import == true)
                        {
                            copyCustomTabDataList.Add(copyCustomTabData);
                        }
                    }
                }

                // 実インポート処理
                if (copyCustomTabDataList.Count == 0)
                {
                    // No candidate survived canImport and renaming, so IsNotExistCanImportData is
                    // reported even though the file had entries.
                    isNotExistCanImportData = true;
                }
                else
                {
                    // The limit covers registered and importable entries together: 8 registered
                    // and 3 importable make 11, which is above 10, so none are imported rather
                    // than only the first two.
                    if ((this._customTabDataList.Count + copyCustomTabDataList.Count) > CDtTabCustomDataManager.GREATEST_REGISTRATION_COUNT)
                    {
                        isOverGreatestRegistrationCount = true;
                    }
                    else
                    {
                        // 登録情報の名称が長すぎるため取り込めなかったデータが一つでもあれば、インポート処理全部をキャンセルする
                        // 部分インポートは行わない
                        if (isOverGreatestDataNameLength == false)
                        {
                            // A new list is built and assigned in one step, so the imported
                            // entries and their ids in addCustomTabDataIds appear together,
                            // keeping the file's order after the existing entries.
                            List<CDtTabCustomData> tempCustomTabDataList = new List<CDtTabCustomData>(this._customTabDataList);
                            foreach (CDtTabCustomData copySaveCustomTabData in copyCustomTabDataList)
                            {
                                tempCustomTabDataList.Add(copySaveCustomTabData);
                                addCustomTabDataIds.Add(copySaveCustomTabData.DataId);
                            }

                            this._customTabDataList = tempCustomTabDataList;
                        }
                    }
                }
            }

            // 結果生成
            CDtTabCustomDataImportResult result = new CDtTabCustomDataImportResult();
            // Several flags can be true at once, e.g. IsUpperMajorVersion together with
            // IsEmptyExportFile and IsNotExistCanImportData.
            result.IsUpperMajorVersion = isUpperMajorVersion;
            result.IsNotExistCanImportData = isNotExistCanImportData;
            result.IsUpperLimitDataCount = isOverGreatestRegistrationCount;
            result.IsEmptyExportFile = isEmptyExportFile;
            result.IsOverGreatestDataNameLength = isOverGreatestDataNameLength;
            result.ImportedDataIds = addCustomTabDataIds;

            return result;
        }

        /// <summary>
        /// 登録データの指定データをエクスポートする
        /// </summary>
        /// <param name="i_exportFilePath">エクスポートを行うファイルパス</param>
        /// <param name="i_targetTabDataIds">出力対象データID一覧</param>
        public void ExportFile(String i_exportFilePath, IList<Guid> i_targetTabDataIds)
        {
            if (i_exportFilePath == null)
            {
                throw new ArgumentNullException("i_exportFilePath");
            }
            if (i_targetTabDataIds == null)
            {
                throw new ArgumentNullException("i_targetTabDataIds");
            }

            // Entries are collected in the order of the id list; a repeated id is written twice,
            // and the objects written are the manager's own, not clones.
            List<CDtTabCustomData> targetCustomTabDataList = new List<CDtTabCustomData>(i_targetTabDataIds.Count);

            foreach (Guid targetIdKey in i_targetTabDataIds)
            {
                Boolean add = false;
                foreach (CDtTabCustomData customTabData in this._customTabDataList)
                {
                    if (targetIdKey.Equals(customTabData.DataId))
                    {
                        targetCustomTabDataList.Add(customTabData);
                        add = true;
                        break;
                    }
                }

                if (add == false)
                {
                    // An unknown id throws before WriteFile is reached, so this call writes no
                    // file at all.
                    throw new ArgumentException("存在しないカスタムタブデータが指定されています.", "i_targetTabDataIds");
                }
            }

            CDtTabCustomDataFile customTabDataFile = new CDtTabCustomDataFile();
            // Unlike Save, no directory is created here, and the export always carries version
            // 1.0.
            customTabDataFile.WriteFile(i_exportFilePath, targetCustomTabDataList);
        }

        /// <summary>
        /// カスタムタブ登録情報ファイルに情報を保存する.
        /// </summary>
        public void Save()
        {
            String customTabDataFilePath = getCustomTabDataFilePath();

            // CreateDirectory also creates any missing parent folders, so the first Save on a
            // machine can write the file.
            String directoryPath = Path.GetDirectoryName(customTabDataFilePath);
            if (false == Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            CDtTabCustomDataFile customTabDataFile = new CDtTabCustomDataFile();
            // The whole in-memory list replaces the file's content, including every addition,
            // deletion and import since the last read.
            customTabDataFile.WriteFile(customTabDataFilePath, _customTabDataList);
        }

        /// <summary>
        /// タブ名称の重複チェック.
        /// </summary>
        /// <param name="i_tabDataName">判定対象名称.</param>
        /// <returns>一意ならばtrue.</returns>
        public Boolean IsUniqueDataName(String i_tabDataName)
        {
            // A thin public entry to the private check, with the same exceptions for null and
            // empty names.
            return this.isUniqueDataName(i_tabDataName);
        }

        /// <summary>
        /// 一意なタブ名称の生成.
        /// </summary>
        /// <param name="i_baseTabDataName">ベースとなるタブ名称.</param>
        /// <returns>一意なタブ名称.</returns>
        public string CreateUniqueDataName(string i_baseTabDataName)
        {
            // Null and empty are rejected here, before isUniqueDataName would throw its own
            // exceptions.
            if (String.IsNullOrEmpty(i_baseTabDataName))
            {
                throw new ArgumentException("ベースとするタブ名称が指定されていません.", "i_baseTabDataName");
            }

            Int32 index = 1;
            String tempTabDataName = String.Copy(i_baseTabDataName);
            // The base name itself is tried first, so an unused name is returned unchanged. Each
            // retry appends the counter to the original base, not to the previous attempt: with
            // "A" and "A(1)" taken, the result is "A(2)", never "A(1)(1)".
            while (isUniqueDataName(tempTabDataName) == false)
            {
                tempTabDataName = createIndexTabName(i_baseTabDataName, index);
                index++;
            }

            return tempTabDataName;
        }

        /// <summary>
        /// データファイルのパスを取得する.
        /// </summary>
        /// <returns>データファイルのパス.</returns>
        private static String getCustomTabDataFilePath()
        {
            // The path is a fixed file name inside the folder that
            // CIwAppEnvironment.GetLocalAppDataPath returns; ReadCustomTabDataFile and Save both
            // use it, so reading and writing hit the same file.
            String localAppDataPath = CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Neutral);
            return Path.Combine(localAppDataPath, "CustomTabSettings.xml");
        }

        /// <summary>
        /// タブ名称の重複チェック.
        /// </summary>
        /// <param name="i_tabDataName">判定対象名称.</param>
        /// <returns>一意ならばtrue.</returns>
        private Boolean isUniqueDataName(String i_tabDataName)
        {
            // Null gets ArgumentNullException from this first check, so the IsNullOrEmpty test
            // that follows rejects only the empty string, with ArgumentException.
            if (i_tabDataName == null)
            {
                throw new ArgumentNullException("i_tabDataName");
            }

            if (String.IsNullOrEmpty(i_tabDataName))
            {
                throw new ArgumentException("タブ名称には何らかの値を指定する必要があります.", "i_tabDataName");
            }

            Boolean result = true;
            foreach (CDtTabCustomData _tabDataInfo in this._customTabDataList)
            {
                // The comparison is ordinal and case-sensitive against every registered name, so
                // "tab" counts as unique even when "Tab" is registered.
                if (String.Equals(i_tabDataName, _tabDataInfo.DataName))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 指定カスタムタブデータに付加文字列付けをした名称を生成する.
        /// </summary>
        /// <param name="i_baseTabDataName">ベースとなるタブ名.</param>
        /// <param name="i_index">付加するインデックス.</param>
        /// <returns>付加文字列付の名称.</returns>
        private static String createIndexTabName(String i_baseTabDataName, Int32 i_index)
        {
            // Example: base "Tab" with index 2 gives "Tab(2)".
            return String.Format(CultureInfo.CurrentCulture, "{0}({1})", i_baseTabDataName, i_index);
        }
        
        /// <summary>
        /// インポート可能なタブデータかどうかを判定する
        /// </summary>
        /// <param name="i_checkCustamTabData">判定対象のタブデータ.</param>
        /// <param name="i_recurrence">再帰処理フラグ.</param>
        /// <returns>インポート可否.</returns>
        private Boolean canImport(CDtTabCustomData i_checkCustamTabData, Boolean i_recurrence)
        {
            // Each registered entry with the same settings as the candidate is examined, and
            // entries with different settings never block an import. A same-settings entry with
            // the same name marks the candidate as a duplicate, and the method returns false.
            Boolean result = true;
            foreach (CDtTabCustomData TabDataInfo in this._customTabDataList)
            {
                if (TabDataInfo.IsSameSettingData(i_checkCustamTabData) == true)
                {
                    if (TabDataInfo.DataName.Equals(i_checkCustamTabData.DataName))
                    {
                        result = false;
                    }
                    else if (this.isUniqueDataName(i_checkCustamTabData.DataName) == false)
                    {
                        // i_recurrence再帰呼出しの場合の処理
                        // i_recurrenceがfalseの場合 
                        // 引数で指定されたTabDataの名称を{名称(1)...}に置き換え、再帰呼出しします。
                        // 再帰呼出しで比較した際にfalseが返却されたなら{名称(1)}で登録することはできません。
                        // ループで名称名:1,2,3と置き換えて再びCanImportメソッドを呼び出し続け、
                        // TabDataInfoのDataNameとi_checkCustamTabDataのDataNameが一致しない場合または、
                        // trueが返却される場合のみ処理が終了するようにしています。
                        if (i_recurrence == false)
                        {
                            // Only the outer call tries suffixes; the nested call passes true and
                            // so checks only its one renamed copy. Trace: registered P("A",
                            // settings T), Q("B", S), R("A(1)", S), candidate ("A", S). At Q the
                            // name "A" is taken by P, so "A(1)" is tried. It is also taken, and
                            // the nested call finds R with settings S and name "A(1)" and returns
                            // false, so the candidate is rejected.
                            Int32 index = 1;
                            CDtTabCustomData indexCheckCustamTabData = i_checkCustamTabData.Clone();
                            indexCheckCustamTabData.DataName = createIndexTabName(i_checkCustamTabData.DataName, index);
                            // When the first suffixed name is already free the loop does not run
                            // and result stays true; ImportFile then performs the actual rename
                            // through CreateUniqueDataName, which picks that same first free
                            // suffix.
                            while (this.isUniqueDataName(indexCheckCustamTabData.DataName) == false)
                            {
                                result = this.canImport(indexCheckCustamTabData, true);

                                if (result == false)
                                {
                                    break;
                                }

                                index++;
                                indexCheckCustamTabData.DataName = createIndexTabName(i_checkCustamTabData.DataName, index);
                            }
                        }
                    }

                    // One blocking entry is enough: the outer loop stops at the first false.
                    if (result == false)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// タブ管理機能を抽象化したファサード.
    /// </summary>
    public class CDtTabDataManager
    {
        /// <summary>
        /// シングルトンインスタンス.
        /// </summary>
        private static CDtTabDataManager s_tabDataManager;

        /// <summary>
        /// シングルトンインスタンス取得用の排他制御オブジェクト.
        /// </summary>
        private static object s_getInstaceLock = new object();

        /// <summary>
        /// 複数スレッドからのコールに対応するためのオブジェクトロックキー.
        /// </summary>
        private object m_memberLock = new object();

        /// <summary>
        /// カスタムタブデータ管理機能.
        /// </summary>
        private CDtTabCustomDataManager m_tabCustomDataManager;

        /// <summary>
        /// 非公開コンストラクタ.
        /// </summary>
        private CDtTabDataManager()
        {
            // Creating the facade creates the manager, which reads the settings file immediately.
            this.m_tabCustomDataManager = new CDtTabCustomDataManager();
        }

        /// <summary>
        /// ファサードインスタンスの取得.
        /// </summary>
        /// <returns>ファサードインスタンス.</returns>
        public static CDtTabDataManager GetInstace()
        {
            // The check and the creation sit in one lock, so concurrent first calls build a single
            // instance; later calls still take the lock before returning the stored instance.
            lock (s_getInstaceLock)
            {
                if (s_tabDataManager == null)
                {
                    s_tabDataManager = new CDtTabDataManager();
                }
            }

            return s_tabDataManager;
        }

        /// <summary>
        /// 未設定のカスタムタブデータのインスタンスを生成する.
        /// </summary>
        /// <returns>未設定のカスタムタブデータオブジェクト.</returns>
        public static CDtTabCustomData CreateEmptyTabCustomData()
        {
            // Static and lock-free: it only returns a new default object with an empty name and
            // Guid.Empty, which is not registered until it is passed to AddCustomTabData.
            return new CDtTabCustomData();
        }

        /// <summary>
        /// カスタムタブの最大登録数の取得.
        /// </summary>
        /// <returns>カスタムタブの最大登録数.</returns>
        public static Int32 GetCustomDataGreatestRegistrationCount()
        {
            return CDtTabCustomDataManager.GREATEST_REGISTRATION_COUNT;
        }

        /// <summary>
        /// カスタムタブの最大文字長の取得.
        /// </summary>
        /// <returns>カスタムタブの最大文字長.</returns>
        public static Int32 GetCustomDataNameGreatestLength()
        {
            return CDtTabCustomDataManager.GREATEST_DATA_NAME_LENGTH;
        }

        /// <summary>
        /// カスタムタブデータをファイルから読み込む.
        /// </summary>
        public void ReadCustomTabDataFile()
        {
            // Reloading replaces the in-memory list with the file's content, discarding unsaved
            // changes.
            lock (this.m_memberLock)
            {
                this.m_tabCustomDataManager.ReadCustomTabDataFile();
            }
        }

        /// <summary>
        /// カスタムタブ情報一覧の取得.
        /// </summary>
        /// <returns>カスタムタブ情報一覧.</returns>
        public IList<CDtTabCustomData> GetCustomTabDataList()
        {
            List<CDtTabCustomData> readOnlyData = null;
            lock (this.m_memberLock)
            {
                // The file is re-read on every call, so additions, deletions or imports not yet
                // saved with SaveCustomTabData are lost here. The returned list is a new List, but
                // its elements are the manager's own objects, so changing their properties changes
                // the managed data.
                this.m_tabCustomDataManager.ReadCustomTabDataFile();

                readOnlyData = new List<CDtTabCustomData>(this.m_tabCustomDataManager.CustomTabDataList);
            }

            return readOnlyData;
        }

        /// <summary>
        /// カスタムタブ情報の追加.
        /// </summary>
        /// <param name="i_addTabData">追加対象のカスタムタブ情報.</param>
        /// <returns>追加したカスタムタブ登録データの登録ID.</returns>
        public Guid AddCustomTabData(CDtTabCustomData i_addTabData)
        {
            // Guid.Empty is only an initial value, because any failure propagates as an exception.
            // A null argument fails inside createCompleteTabData, which clones it first, before
            // the manager's own ArgumentNullException check is reached.
            Guid returnValue = Guid.Empty;

            lock (this.m_memberLock)
            {
                // ここで不完全な形式のタブ情報を、正規のタブ情報に補正している.
                // 本来ならShapeの段階でInPlaceで値の補正があるが、Shapeのインタフェースを
                // 不用意に弄りたくないため、ここで処理するようにしている.
                // 補正対象となるのは、TabCountのみを持つカスタムタブの情報.
                CDtTabCustomData completeCustomTabData = CDtTabDataManager.createCompleteTabData(i_addTabData);

                // 引数の不整合判定のハンドリングはManger内部の機能に委譲する.
                returnValue = this.m_tabCustomDataManager.AddCustomTabData(completeCustomTabData);
            }

            return returnValue;
        }

        /// <summary>
        /// カスタムタブ情報の削除.
        /// </summary>
        /// <param name="i_targetTabDataIds">カスタムタブ登録IDリスト.</param>
        public void DeleteCustomTabData(IList<Guid> i_targetTabDataIds)
        {
            // The lock keeps the delete's two passes from being interleaved with another facade
            // call that changes the list.
            lock (this.m_memberLock)
            {
                // 引数不整合のハンドリングはManger内部の機能に委譲する.
                this.m_tabCustomDataManager.DeleteCustomTabData(i_targetTabDataIds);
            }
        }

        /// <summary>
        /// ファイルからカスタムタブ情報のインポート.
        /// </summary>
        /// <param name="i_importFilePath">インポートファイル名.</param>
        /// <returns>インポート結果</returns>
        public CDtTabCustomDataImportResult ImportCustomTabDataFile(String i_importFilePath)
        {
            // The import holds the lock for its whole read, check and merge, so no add or delete
            // can slip between the registration count check and the list swap.
            CDtTabCustomDataImportResult result = null;
            
            lock (this.m_memberLock)
            {
                // 引数不整合のハンドリングはManger内部の機能に委譲する.
                result = this.m_tabCustomDataManager.ImportFile(i_importFilePath);
            }

            return result;
        }

        /// <summary>
        /// 指定のカスタムタブ情報をエクスポートする
        /// </summary>
        /// <param name="i_exportFilePath">エクスポート対象ファイルパス</param>
        /// <param name="i_targetTabDataIds">エクスポート対象データID一覧</param>
        public void ExportCustomTabDataFile(String i_exportFilePath, IList<Guid> i_targetTabDataIds)
        {
            // The export reads the list under the same lock, so it sees no half-applied change.
            lock (this.m_memberLock)
            {
                // 引数不整合のハンドリングはManger内部の機能に委譲する.
                this.m_tabCustomDataManager.ExportFile(i_exportFilePath, i_targetTabDataIds);
            }
        }

        /// <summary>
        /// カスタムタブ情報のファイルへの保存.
        /// </summary>
        public void SaveCustomTabData()
        {
            lock (this.m_memberLock)
            {
                // Saving under the lock writes a list that no other facade call is changing at the
                // same time.
                this.m_tabCustomDataManager.Save();
            }
        }

        /// <summary>
        /// タブ名称の重複チェック.
        /// </summary>
        /// <param name="i_tabDataName">判定対象名称.</param>
        /// <returns>一意ならばtrue.</returns>
        public Boolean IsUniqueDataName(String i_tabDataName)
        {
            Boolean result = false;
            lock (this.m_memberLock)
            {
                // This checks only the in-memory list; unlike GetCustomTabDataList it does not
                // re-read the file.
                result = this.m_tabCustomDataManager.IsUniqueDataName(i_tabDataName);
            }
            return result;
        }

        /// <summary>
        /// 一意なタブ名称の生成.
        /// </summary>
        /// <param name="i_baseTabDataName">ベースとなるタブ名称.</param>
        /// <returns>一意なタブ名称.</returns>
        public String CreateUniqueDataName(String i_baseTabDataName)
        {
            String result = null;
            lock (this.m_memberLock)
            {
                // The name returned is free only at this moment; AddCustomTabData does not check
                // uniqueness, so nothing stops a later add from reusing it.
                result = this.m_tabCustomDataManager.CreateUniqueDataName(i_baseTabDataName);
            }
            return result;
        }

        /// <summary>
        /// 指定の用紙サイズが、タブ紙に対応しているかを判定する.
        /// </summary>
        /// <param name="i_paperSize">判定対象の用紙サイズ.</param>
        /// <returns>対応していればtrue.</returns>
        public static Boolean IsAvailableTabPaper(Int32 i_paperSize)
        {
            // These static forwards take no lock and touch none of the tab data the facade holds.
            return CDtTabPresetManager.IsAvailableTabPaper(i_paperSize);
        }

        /// <summary>
        /// プリセット済の用紙設定を取得する.
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ(プリンタ座標系).</param>
        /// <param name="i_tabFormat">タブ紙の規格.</param>
        /// <returns>用紙設定.</returns>
        public static CDtTabShape GetPresetTabShape(Int32 i_paperSize, DtTabPaperFormat i_tabFormat)
        {
            return CDtTabPresetManager.GetTabShape(i_paperSize, i_tabFormat);
        }

        /// <summary>
        /// タブ紙規格の山数を取得する.
        /// </summary>
        /// <param name="i_tabPaperFormat">指定のタブ紙規格.</param>
        /// <returns>山数.</returns>
        public static Int32 ConvertPresetTabCount(DtTabPaperFormat i_tabPaperFormat)
        {
            return CDtTabPresetManager.ConvertTabCount(i_tabPaperFormat);
        }

        /// <summary>
        /// 山数に対応するタブ紙規格を取得する.
        /// </summary>
        /// <param name="i_tabCount">山数.</param>
        /// <returns>指定のタブ紙規格.</returns>
        public static DtTabPaperFormat ConvertPresetTabPaperFormat(Int32 i_tabCount)
        {
            return CDtTabPresetManager.ConvertTabPaperFormat(i_tabCount);
        }

        /// <summary>
        /// 不完全なカスタムタブ情報に対して、補完を行う.
        /// </summary>
        /// <param name="i_incompleteCustomTabData">不完全なカスタムタブ情報.</param>
        /// <returns>補完後のカスタムタブ情報.</returns>
        private static CDtTabCustomData createCompleteTabData(CDtTabCustomData i_incompleteCustomTabData)
        {
            // クローン作成することにより、Shapeの情報丸ごと復元な状態になっているので補正する
            CDtTabCustomData completeCustomTabData = i_incompleteCustomTabData.Clone();

            // The preset format is derived from the custom tab count, and the preset shape from
            // the custom PaperID; that shape supplies the offsets used below.
            DtTabPaperFormat tabPaperFormat = CDtTabPresetManager.ConvertTabPaperFormat(i_incompleteCustomTabData.Shape.TabCount);
            CDtTabShape baseTabShape = CDtTabPresetManager.GetTabShape(i_incompleteCustomTabData.Shape.PaperID, tabPaperFormat);

            // 括り込み領域を、形状設定の基準座標からの差分情報を利用し、決定する
            int baseX = baseTabShape.FirstTabStringDrawingArea.Left;
            // Left and Right are preset edges taken as they are, so the horizontal extent of the
            // string area comes entirely from the preset.
            int baseWidth = baseTabShape.FirstTabStringDrawingArea.Right; // ここでは幅としての意味を持つ

            int topDiff = baseTabShape.FirstTabStringDrawingArea.Top - baseTabShape.FirstTabRectangularCoordinate.Top;
            // The preset's vertical gaps are moved onto the custom rectangle. Example: a preset
            // rectangle top of 100 and string top of 110 give topDiff 10, and a custom rectangle
            // top of 200 then gives baseY 210.
            int baseY = i_incompleteCustomTabData.Shape.FirstTabRectangularCoordinate.Top + topDiff;

            int bottomDiff = baseTabShape.FirstTabRectangularCoordinate.Bottom - baseTabShape.FirstTabStringDrawingArea.Bottom;
            // Example continued: a preset rectangle bottom of 300 and string bottom of 290 give
            // bottomDiff 10, and a custom rectangle bottom of 400 then gives 390.
            int baseHeight = i_incompleteCustomTabData.Shape.FirstTabRectangularCoordinate.Bottom - bottomDiff; // ここでは高さとしての意味を持つ

            // FromLTRB takes right and bottom edges, so with the values above the area spans 210
            // to 390, a height of 180; the result replaces only FirstTabStringDrawingArea on the
            // clone's shape.
            Rectangle baseTabStringDarwingArea = Rectangle.FromLTRB(baseX, baseY, baseWidth, baseHeight);

            // 決定した括り込み領域を補正した値に入れ替える
            completeCustomTabData.Shape.FirstTabStringDrawingArea = baseTabStringDarwingArea;

            return completeCustomTabData;
        }
    }
}
