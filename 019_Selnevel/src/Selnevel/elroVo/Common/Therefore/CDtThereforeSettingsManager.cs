/*
 * Reads and writes a small XML settings file that gives a launch mode, a root folder, and either
 * one file to open or a list of files to import. WriteOpenXml and WriteImportXml pack their
 * arguments and pass them to writeXml, which builds the ThereforeSettings document and saves it
 * with CIwFile.Save. The constructor loads such a file and fills the read-only properties. Both
 * directions share the element and attribute name constants, so the output of either writer reads
 * back through the constructor.
 */
namespace Selnevel.elroVo.Common.Therefore
{
    using Selnevel.iW.Common.Library.IO;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Xml;

    /// <summary>
    /// After construction, only one of OpenInfo and ImportFilePathList is set, chosen by
    /// LaunchType; if the XML file does not exist, every property keeps its default.
    /// </summary>
    public class CDtThereforeSettingsManager
    {
        /// <summary>DtT4LaunchType</summary>
        public DtT4LaunchType LaunchType{ get; private set; }
        /// <summary>Rootフォルダのパス</summary>
        public string RootFolderPath { get; private set; }
        /// <summary>ファイルを開く場合はCOpenInfo、ドキュメント登録ではnull</summary>
        public CDtT4OpenInfo OpenInfo { get; private set; }
        /// <summary>ドキュメント登録ではドキュメント対象ファイルのフルパス、ファイルを開く場合はnull</summary>
        public ReadOnlyCollection<String> ImportFilePathList { get; private set; }


        /// <summary>
        /// The reader looks up LaunchType, RootFolderPath and File by tag name at any depth, so the
        /// OpenInfo, ImportInfo and FileList wrappers only shape the written file.
        /// </summary>
        private const string NODEKEY_THEREFORE_SETTINGS = "ThereforeSettings";
        private const string NODEKEY_LAUNCH_TYPE = "LaunchType";
        private const string NODEKEY_ROOT_FOLDER_PATH = "RootFolderPath";
        private const string NODEKEY_FILE = "File";
        private const string NODEKEY_OPEN_INFO = "OpenInfo";
        private const string NODEKEY_IMPORT_INFO = "ImportInfo";
        private const string NODEKEY_FILE_LIST = "FileList";

        /// <summary>
        /// Attributes on File; import mode writes only path, and the reader takes a File's first
        /// attribute, whatever its name.
        /// </summary>
        private const string ATTRKEY_PATH = "path";
        private const string ATTRKEY_DOCUMENT_ID = "documentID";
        private const string ATTRKEY_CATEGORY_ID = "categoryID";
        private const string ATTRKEY_CATEGORY_NAME = "categoryName";
        private const string ATTRKEY_READ_ONLY = "readOnly";

        private static readonly string  CLASS_NAME = typeof(CDtThereforeSettingsManager).Name;

        /// <summary>
        /// Therefore設定が格納されているxmlを読み込みます
        /// </summary>
        public CDtThereforeSettingsManager(string i_readTargetXmlPath)
        {
            // The finally block logs the function end on every exit, including the early return
            // and any parse exception, which still reaches the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".ctor", "Argument1 = {0}", i_readTargetXmlPath);
                
                FileInfo readTargetXmlFile = new FileInfo(i_readTargetXmlPath);

                // A missing file is not an error; the constructor returns and leaves every
                // property at its default.
                if (readTargetXmlFile.Exists == false)
                {
                    return;
                }

                XmlDocument xmlDocument = new XmlDocument();
                CIwFile.Load(ref xmlDocument, i_readTargetXmlPath, false);
                
                XmlNodeList launchTypeNodeList = xmlDocument.GetElementsByTagName(NODEKEY_LAUNCH_TYPE);
                // Only the first match is used; with no LaunchType element the indexer yields null
                // and InnerText throws NullReferenceException. Enum.Parse is case-sensitive and
                // throws ArgumentException for text that is not a DtT4LaunchType member name.
                this.LaunchType = (DtT4LaunchType)Enum.Parse(typeof(DtT4LaunchType), launchTypeNodeList[0].InnerText);
                
                XmlNodeList rootFolderPathNodeList = xmlDocument.GetElementsByTagName(NODEKEY_ROOT_FOLDER_PATH);
                this.RootFolderPath = rootFolderPathNodeList[0].InnerText;

                // Matches File elements at any depth, whatever wraps them.
                XmlNodeList fileNodeList = xmlDocument.GetElementsByTagName(NODEKEY_FILE);

                if (this.LaunchType == DtT4LaunchType.Open)  // 開くモードの時は開くファイルの情報のみなので、属性に固定して取得
                { 
                    // These defaults remain for any attribute the File element lacks; the switch
                    // ignores unknown attribute names.
                    string path = "";
                    int documentID = 0;
                    int categoryID = 0;
                    string categoryName = "";
                    bool readOnly = false;

                    // Only the first File element is read; if there is none, fileNodeList[0] is
                    // null and the loop throws NullReferenceException.
                    foreach (XmlAttribute xmlAttribute in fileNodeList[0].Attributes)
                    {
                        switch (xmlAttribute.Name)
                        {
                            case ATTRKEY_PATH:
                                path = xmlAttribute.Value;
                                break;
                            case ATTRKEY_DOCUMENT_ID:
                                // The invariant culture matches how writeXml formats the IDs, so
                                // 1234 is written as "1234" and parsed back as 1234 under any
                                // locale; non-numeric or out-of-range text throws.
                                documentID = Int32.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
                                break;
                            case ATTRKEY_CATEGORY_ID:
                                categoryID = Int32.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
                                break;
                            case ATTRKEY_CATEGORY_NAME:
                                categoryName = xmlAttribute.Value;
                                break;
                            case ATTRKEY_READ_ONLY:
                                // Boolean.Parse accepts "True" or "False" in any case, which is
                                // what writeXml produces; any other text throws FormatException.
                                readOnly = Boolean.Parse(xmlAttribute.Value);
                                break;
                        }
                    }

                    this.OpenInfo = new CDtT4OpenInfo(path, documentID, categoryID, categoryName, readOnly);

                }
                else // 登録モードの時はファイルリストだけ
                {
                    // Every LaunchType other than Open ends up here. Each File element adds its
                    // first attribute's value in document order, so writing "a.txt" then "b.txt"
                    // reads back the same two paths; no File elements gives an empty list, and a
                    // File element with no attributes throws NullReferenceException.
                    var list = new List<String>();
                    foreach (XmlNode file in fileNodeList)
                    {
                        list.Add(file.Attributes[0].Value);  // 属性値は一つだけなので、0の値をピンポイントで取得
                    }

                    this.ImportFilePathList = new ReadOnlyCollection<string>(list);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".ctor");
            }
        }

        /// <summary>
        /// 開くモード用のxmlを出力
        /// </summary>
        public static void WriteOpenXml(
            string i_outputXmlPath,
            string i_rootFolderPath,
            string i_openFilePath,
            int i_documentID,
            int i_categoryID,
            string i_categoryName,
            bool i_isReadOnly)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".WriteOpenXml", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_outputXmlPath,
                    i_rootFolderPath,
                    i_openFilePath,
                    i_documentID,
                    i_categoryID,
                    i_categoryName,
                    i_isReadOnly);
                
                // Packs the arguments into the same type the constructor returns, so writeXml
                // writes exactly the fields a reader gets back in OpenInfo.
                var openInfo = new CDtT4OpenInfo(i_openFilePath, i_documentID, i_categoryID, i_categoryName, i_isReadOnly);
                writeXml(i_outputXmlPath, i_rootFolderPath, DtT4LaunchType.Open, openInfo, null);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".WriteOpenXml");
            }
        }

        /// <summary>
        /// 登録モード用のxmlを出力
        /// </summary>
        public static void WriteImportXml(
            string i_outputXmlPath, 
            string i_rootFolderPath, 
            IList<string> i_importFileList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".WriteImportXml", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_outputXmlPath, i_rootFolderPath, i_importFileList);
                
                // The caller's list is passed as is; if it is null, writeXml throws while listing
                // the files, before anything is saved.
                writeXml(i_outputXmlPath, i_rootFolderPath, DtT4LaunchType.Import, null, i_importFileList);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".WriteImportXml");
            }
        }

        /// <summary>
        /// Builds the whole document in memory and saves only at the end, so a failure while
        /// building writes nothing. i_openInfo must be non-null for Open, and i_importFileList must
        /// be non-null for any other launch type.
        /// </summary>
        private static void writeXml(
            string i_outputXmlPath,
            string i_rootFolderPath,
            DtT4LaunchType i_launchType,
            CDtT4OpenInfo i_openInfo, 
            IList<string> i_importFileList)
        {
            XmlDocument xmlDocument = new XmlDocument();

            // XMLにxml宣言付け加える
            XmlDeclaration dec = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDocument.AppendChild(dec);

            // XMLにThereforeSettingsタグ付け加える
            XmlElement thereforeSettingsElement = xmlDocument.CreateElement(NODEKEY_THEREFORE_SETTINGS);
            xmlDocument.AppendChild(thereforeSettingsElement);

            // LaunchTypeタグ設定
            XmlElement launchTypeElement = xmlDocument.CreateElement(NODEKEY_LAUNCH_TYPE);
            // Writes the enum member name, which is what Enum.Parse in the constructor expects.
            launchTypeElement.InnerText = i_launchType.ToString();
            thereforeSettingsElement.AppendChild(launchTypeElement);

            // RootFolderPathタグ設定
            XmlElement rootFolderPathElement = xmlDocument.CreateElement(NODEKEY_ROOT_FOLDER_PATH);
            rootFolderPathElement.InnerText = i_rootFolderPath;
            thereforeSettingsElement.AppendChild(rootFolderPathElement);

            // Open mode writes one File element under OpenInfo with all five attributes; import
            // mode writes one File element holding only path for each list entry, under
            // ImportInfo/FileList, in list order.
            if (i_launchType == DtT4LaunchType.Open)
            {
                // OpenInfoタグ設定
                XmlElement openInfoElement = xmlDocument.CreateElement(NODEKEY_OPEN_INFO);
                thereforeSettingsElement.AppendChild(openInfoElement);

                XmlElement fileElement = xmlDocument.CreateElement(NODEKEY_FILE);
                fileElement.SetAttribute(ATTRKEY_PATH, i_openInfo.OpenFilePath);
                fileElement.SetAttribute(ATTRKEY_DOCUMENT_ID, i_openInfo.DocumentID.ToString(CultureInfo.InvariantCulture));
                fileElement.SetAttribute(ATTRKEY_CATEGORY_ID, i_openInfo.CategoryID.ToString(CultureInfo.InvariantCulture));
                fileElement.SetAttribute(ATTRKEY_CATEGORY_NAME, i_openInfo.CategoryName);
                fileElement.SetAttribute(ATTRKEY_READ_ONLY, i_openInfo.ReadOnly.ToString(CultureInfo.InvariantCulture));

                openInfoElement.AppendChild(fileElement);
            }
            else
            {
                // ImportInfoタグ設定
                XmlElement importInfoElement = xmlDocument.CreateElement(NODEKEY_IMPORT_INFO);
                thereforeSettingsElement.AppendChild(importInfoElement);

                XmlElement fileListElement = xmlDocument.CreateElement(NODEKEY_FILE_LIST);
                importInfoElement.AppendChild(fileListElement);

                foreach (var importFilePath in i_importFileList)
                {
                    XmlElement fileElement = xmlDocument.CreateElement(NODEKEY_FILE);
                    fileElement.SetAttribute(ATTRKEY_PATH, importFilePath);

                    fileListElement.AppendChild(fileElement);
                }
            }
            CIwFile.Save(xmlDocument, i_outputXmlPath);
        }
    }
}
