/*
 * Handles two per-user files in the local application data Upgrade folder. An instance reads the
 * upgrade status file into a CDtComponentUpgradeStatusList through the base class under its own
 * mutex. The static CreateEditionFile keeps a history of editions in use. When the current edition
 * is Standard it reads the Lite history file, and when it is Lite it reads the Standard history
 * file. It deletes that file and its _bak copy, appends an entry for the current edition stamped
 * with the current UTC time, and saves the result under the current edition's file name. The
 * history therefore moves to the other file each time the edition changes.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Selnevel.elroVo.Common.Configuration.Upgrade
{
    /// <summary>
    /// 　保守用結果XMLのアクセサ
    /// </summary>
    internal class CDtComponentStatusAccessor : CDtXmlAccessor
    {
        #region 共通定義

        /// <summary>
        /// iWDT共通のログ出力先
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("UPG");

        /// <summary>
        /// 本アプリケーション用の一時フォルダパス
        /// </summary>
        private static readonly string TEMP_USER_UPGRADE_FOLDER_PATH = CIwAppEnvironment.GetLocalAppDataPath("Upgrade", LocaleType.Neutral) + @"\";

        /// <summary>
        /// 保守処理の結果出力先ファイル名
        /// </summary>
        private const string TEMP_STATUS_FILENAME = "TempComponentUpgradeStatus.xml";

        /// <summary>
        /// Mutex名
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.Common.Upgrade.Status";

        /// <summary>
        /// フルパスの作成(temp/XXX)
        /// </summary>
        internal static string FULLPATH_TEMP_FILE_NAME = TEMP_USER_UPGRADE_FOLDER_PATH + TEMP_STATUS_FILENAME;
        /// <summary>
        /// Full paths of the two edition history files; CreateEditionFile reads one and writes the
        /// other, depending on the current edition.
        /// </summary>
        internal static string FULLPATH_LITE_EDITION__FILE = TEMP_USER_UPGRADE_FOLDER_PATH + "LiteEdition.xml";
        internal static string FULLPATH_STANDARD_EDITION__FILE = TEMP_USER_UPGRADE_FOLDER_PATH + "StandardEdition.xml";
        #endregion 

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtComponentStatusAccessor() : base(FULLPATH_TEMP_FILE_NAME, typeof(CDtComponentUpgradeStatusList), MUTEX_NAME)
        { 
        }

        /// <summary>
        /// ReadSerialize deserializes as CDtComponentUpgradeStatusList, and the as cast gives null
        /// for any other object type. Read errors and a missing file are not caught here and reach
        /// the caller.
        /// </summary>
        public new CDtComponentUpgradeStatusList Read()
        {
            return this.ReadSerialize() as CDtComponentUpgradeStatusList;
        }

        /// <summary>
        /// エディション生成用ファイルパス
        /// </summary>
        private const string LITE_EDITION__FILENAME = "LiteEdition.xml";
        private const string STANDARD_EDITION__FILENAME = "StandardEdition.xml";

        /// <summary>
        /// リスト最大数
        /// </summary>
        private const int MAX_LIST_COUNT = 20;

        /// <summary>
        /// 使用エディションのXMLノード定義
        /// </summary>
        public const string NODE_USED_EDITION_LIST = "UseEditionList";

        public const string NODE_EDITION_INFO = "EditionInfo";
        public const string NODE_EDITION = "Edition";
        public const string NODE_BIGINNING_OF_USE = "BeginningOfUse";

        /// <summary>
        /// Exceptions are logged and swallowed, so a failed read or save leaves the caller with no
        /// error. Example: the Lite file holds [L1] and Standard is current; the Standard file
        /// becomes [L1, Standard at now] and the Lite file is deleted. A second call with Standard
        /// finds no Lite file and rewrites the Standard file with only the new entry.
        /// </summary>
        public static void CreateEditionFile(EditionType i_currentEdition)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<EditionInfo> editions = null;
                if (i_currentEdition == EditionType.Standard)
                {
                    editions = readEditionFile(FULLPATH_LITE_EDITION__FILE);
                }
                else if (i_currentEdition == EditionType.Lite)
                {
                    editions = readEditionFile(FULLPATH_STANDARD_EDITION__FILE);
                }
                else
                {
                    // For any edition other than Standard or Lite, no history is read and the save
                    // branches below match nothing, so no file is written.
                    s_logger.LogError("edition type is none.");
                }

                // エディション情報
                var xml = new XmlDocument();
                var xmlelm = xml.CreateXmlDeclaration("1.0", "utf-8", null);
                xml.AppendChild(xmlelm);

                var nodeUseEditionList = xml.CreateElement(NODE_USED_EDITION_LIST);
                xml.AppendChild(nodeUseEditionList);

                // Null means the other edition's file was missing, had a different root, or failed
                // to read; no earlier entries are carried over in that case.
                if (editions != null && editions.Count > 0)
                {
                    foreach (var editionInfo in editions)
                    {
                        var xmlEditionInfo = xml.CreateElement(NODE_EDITION_INFO);

                        var elmEdition = xml.CreateNode(XmlNodeType.Element, NODE_EDITION, null);
                        elmEdition.InnerText = editionInfo.Edition.ToString();
                        xmlEditionInfo.AppendChild(elmEdition);
                        // A second AppendChild on a node that is already a child moves it to the
                        // end rather than copying it, so each history entry is written once.
                        nodeUseEditionList.AppendChild(xmlEditionInfo);

                        var elmBeginningOfUse = xml.CreateNode(XmlNodeType.Element, NODE_BIGINNING_OF_USE, null);
                        // Written as a UTC round-trip ("o") timestamp ending in Z, which
                        // readEditionFile's DateTime.TryParse can read back.
                        elmBeginningOfUse.InnerText = XmlConvert.ToString(editionInfo.BeginningOfUse.ToUniversalTime(), "o");
                        xmlEditionInfo.AppendChild(elmBeginningOfUse);

                        nodeUseEditionList.AppendChild(xmlEditionInfo);
                    }
                }

                // The current edition is always appended last, after at most 19 carried-over
                // entries, so the saved list holds at most 20.
                var editionXmlEditionInfo = xml.CreateElement(NODE_EDITION_INFO);

                var editionElmEdition = xml.CreateNode(XmlNodeType.Element, NODE_EDITION, null);
                editionElmEdition.InnerText = i_currentEdition.ToString();
                editionXmlEditionInfo.AppendChild(editionElmEdition);
                nodeUseEditionList.AppendChild(editionXmlEditionInfo);

                var editionElmBeginningOfUse = xml.CreateNode(XmlNodeType.Element, NODE_BIGINNING_OF_USE, null);
                editionElmBeginningOfUse.InnerText = XmlConvert.ToString(DateTime.Now.ToUniversalTime(), "o");
                editionXmlEditionInfo.AppendChild(editionElmBeginningOfUse);
                nodeUseEditionList.AppendChild(editionXmlEditionInfo);

                // The folder is created here because CIwFile.Save is handed a path directly, with
                // no directory check in this method.
                var versionDirectoryInfo = new DirectoryInfo(TEMP_USER_UPGRADE_FOLDER_PATH);
                if (!versionDirectoryInfo.Exists)
                {// フォルダが存在しない
                    versionDirectoryInfo.Create();
                }
                //現在のエディションのリストとして保存する
                if (i_currentEdition == EditionType.Standard)
                {
                    CIwFile.Save(@xml, FULLPATH_STANDARD_EDITION__FILE);
                }
                else if (i_currentEdition == EditionType.Lite)
                {
                    CIwFile.Save(@xml, FULLPATH_LITE_EDITION__FILE);
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// One history entry; a field missing or unparsable in the file keeps its default value,
        /// the first enum member or DateTime.MinValue.
        /// </summary>
        private class EditionInfo
        {
            public EditionType Edition { get; set; }
            public DateTime BeginningOfUse { get; set; }
        }

        /// <summary>
        /// Returns null when the file does not exist, when the root element is not UseEditionList,
        /// or when an exception is raised before the list is built. An exception after that point
        /// returns the entries gathered so far. The file is deleted even when its root does not
        /// match.
        /// </summary>
        private static IList<EditionInfo> readEditionFile(string i_filePath)
        {
            if (!File.Exists(i_filePath))
            {
                return null;
            }

            IList<EditionInfo> result = null;

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                var xmlDocument = new XmlDocument();
                CIwFile.Load(ref xmlDocument, i_filePath);

                // Only direct children named EditionInfo are read; any other element under the
                // root is ignored.
                if (xmlDocument.DocumentElement != null &&
                    xmlDocument.DocumentElement.Name.Equals(NODE_USED_EDITION_LIST))
                {
                    result = new List<EditionInfo>();
                    if (xmlDocument.DocumentElement.HasChildNodes)
                    {
                        foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
                        {
                            if (node.Name.Equals(NODE_EDITION_INFO))
                            {
                                var elm = node as XmlElement;
                                if (elm != null)
                                {
                                    var editionInfo = new EditionInfo();
                                    foreach (XmlNode editionInfoElm in elm.ChildNodes)
                                    {
                                        if (editionInfoElm.Name.Equals(NODE_EDITION))
                                        {
                                            EditionType edition;
                                            // Enum.TryParse accepts the enum member name written
                                            // by CreateEditionFile; text that does not parse
                                            // leaves Edition at its default.
                                            if (Enum.TryParse(editionInfoElm.InnerText, out edition))
                                            {
                                                editionInfo.Edition = edition;
                                            }
                                        }
                                        else if (editionInfoElm.Name.Equals(NODE_BIGINNING_OF_USE))
                                        {
                                            DateTime beginningOfUse;
                                            // TryParse turns the Z-suffixed text into local time,
                                            // and ToUniversalTime converts it back to the UTC
                                            // value that was written.
                                            if (DateTime.TryParse(editionInfoElm.InnerText, out beginningOfUse))
                                            {
                                                editionInfo.BeginningOfUse = beginningOfUse.ToUniversalTime();
                                            }
                                        }
                                    }
                                    result.Add(editionInfo);
                                }
                            }
                        }
                    }
                }

                if (result != null)
                {
                    // Drops the oldest entries until 19 remain, leaving room for the entry
                    // CreateEditionFile adds. Example: 25 entries lose the first 6, and 19 old
                    // entries plus the new one give 20.
                    while (result.Count >= MAX_LIST_COUNT)
                    {
                        result.RemoveAt(0);
                    }
                }

                // The source file is deleted after reading, so its history now exists only in the
                // file CreateEditionFile writes next.
                CIwFile.Delete(i_filePath);
                var directory = Path.GetDirectoryName(i_filePath);
                // GetDirectoryName drops the trailing separator, so one is added. For
                // X\LiteEdition.xml this gives X\LiteEdition_bak.xml.
                var bakFile = string.Format("{0}{1}{2}_bak.xml", directory, Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(i_filePath));
                if (File.Exists(bakFile))
                {
                    CIwFile.Delete(bakFile);
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // A null return tells CreateEditionFile to write only the current edition's entry.
            return result;
        }
    }
}
