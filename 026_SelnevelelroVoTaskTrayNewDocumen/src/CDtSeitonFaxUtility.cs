/*
 * Gathers the constants of the seiton FAX settings file (its name, the three dated folder rules
 * with their date formats, and the supported major version) together with helpers to locate and
 * parse that file. ReadSeitonFaxConfigFile loads the XML, checks it field by field in a fixed
 * order and returns a CDtSeitonConfigData. The first field that fails stops parsing with a
 * CDtSeitonFaxConfigFileException whose ErrorType names that field. A file whose root element is
 * not SeitonFAX is not an error and yields null. The empty folder rule versus the three dated
 * rules decides whether the result is typed SeitonFaxWithoutFolderRule or SeitonFax, which
 * CDtSeitonConfigData later uses to build folder paths.
 */
using System;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Data;
using System.IO;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 製本FAX用監視対象ユーティリティクラス
    /// </summary>
    public static class CDtSeitonFaxUtility
    {
        /// <summary> 製本FAXの設定ファイル名 </summary>
        public const string SEITON_FAX_CONFIG_FILE_NAME = "SeitonFAX.iwsf";
        /// <summary>
        /// FAX受信日の年月日フォーマット
        /// </summary>
        public const string DATE_TIME_FORMAT_FAX_RECEIVE_DATE = "yyyy年MM月dd日";
        /// <summary>
        /// FAX受信日の年月フォーマット
        /// </summary>
        public const string DATE_TIME_FORMAT_FAX_RECEIVE_MONTH = "yyyy年MM月";

        /// <summary>
        /// サポートしているバージョンのMajor
        /// </summary>
        public const int FILE_VERSION_MAJOR_SUPPORT_VERSION = 1;

        // フォルダ作成ルール
        public const string FAX_RECEIVE_NOTHING = ""; // なし(フォルダは作成しない)
        /// <summary>
        /// Folder rule values are compared literally against the FolderRule element text. The
        /// combined rule is the month rule, a backslash, then the date rule.
        /// </summary>
        public const string FAX_RECEIVE_MONTH = "[FAX_RECEIVE_MONTH]"; // 受信年月
        public const string FAX_RECEIVE_DATE = "[FAX_RECEIVE_DATE]"; // 受信年月日
        public const string FAX_RECEIVE_MONTH_SEPARATOR_FAX_RECEIVE_DATE = FAX_RECEIVE_MONTH + "\\" + FAX_RECEIVE_DATE; // 受信年月／受信年月日

        public const string CREATE_PATH_PREFIX_ADVANCED_BOX = "file://localhost/";

        /// <summary>
        /// 製本FAXフォルダのAIIテンプ保持先
        /// </summary>
        private static string s_temporarySeitonFaxPath;
        /// <summary>
        /// 製本FAXフォルダのAIIテンプ保持先
        /// </summary>
        public static string TemporarySeitonFaxPath
        {
            get
            {
                // Built once on first read and then reused, so the local temp path is resolved at
                // that moment and later changes to it are not picked up.
                if (s_temporarySeitonFaxPath == null)
                {
                    // Ends with a directory separator, so callers can append a name directly.
                    s_temporarySeitonFaxPath = CIwAppEnvironment.GetLocalTempPath("DocumentMonitor") + Path.DirectorySeparatorChar + "SeitonFax" + Path.DirectorySeparatorChar;
                }
                return s_temporarySeitonFaxPath;
            }
        }

        /// <summary>
        /// 引数のフォルダパスから製本FAX設定ファイルのパスを取得する<br/>
        /// 存在チェックは行わないため注意
        /// </summary>
        /// <param name="i_folderPath">製本FAXファイルを格納するフォルダのフルパス</param>
        /// <returns>製本FAX設定ファイルのフルパス</returns>
        public static string GetSeitonConfigFileLocation(string i_folderPath)
        {
            // The result is the folder joined by CDtDefines.ConcatSeparator with SeitonFAX.iwsf.
            // Nothing checks that the folder or the file exists.
            return CDtDefines.ConcatSeparator(i_folderPath) + SEITON_FAX_CONFIG_FILE_NAME;
        }

        /// <summary>
        /// 引数のパスから製本FAX設定ファイルを読み込みCSeitonConfigDataに設定する。<br/>
        /// </summary>
        /// <param name="i_filepath">製本FAX設定情報(XML)のファイルパス</param>
        /// <returns>読み込みに成功した場合はCSeitonConfigData、製本FAX設定ファイルでない場合はnullを返す。</returns>
        /// <exception cref="CDtSeitonFaxConfigFileException">読み込みまたは内容に誤りがある場合</exception>
        public static CDtSeitonConfigData ReadSeitonFaxConfigFile(string i_filepath)
        {
            CDtSeitonConfigData ret = null;
            try
            {

                XmlDocument doc = new XmlDocument();
                // Any load or parse failure here is caught by the general handler below and
                // reported as LoadError.
                CIwFile.Load(ref doc, i_filepath, false);

                XmlElement root = doc.DocumentElement;
                // The root name is compared ignoring case, so a root named seitonfax is also
                // accepted as a settings file.
                if (!"SeitonFAX".Equals(root.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // 製本FAX設定ファイルでないと判断されるため処理を抜ける
                    return null;
                }

                // AppVersion
                XmlNode appVersionNode = root.SelectSingleNode("AppVersion");
                if (appVersionNode == null)
                {
                    throw new CDtSeitonFaxConfigFileException("AppVersionNode is null.", DtSeitonFaxConfigFileErrorType.AppVersionError);
                }

                // A present but empty element fails the same way as a missing one, both with
                // AppVersionError.
                string appVersion = appVersionNode.InnerText;
                if (string.IsNullOrEmpty(appVersion))
                {
                    throw new CDtSeitonFaxConfigFileException("AppVersion IsNullOrEmpty.", null, DtSeitonFaxConfigFileErrorType.AppVersionError);
                }

                // FileVersion
                XmlNode fileVersionNode = root.SelectSingleNode("FileVersion");
                if (fileVersionNode == null)
                {
                    throw new CDtSeitonFaxConfigFileException("FileVersionNode is null.", DtSeitonFaxConfigFileErrorType.FileVersionError);
                }

                string versionString = fileVersionNode.InnerText;
                if (string.IsNullOrEmpty(versionString))
                {
                    throw new CDtSeitonFaxConfigFileException("FileVersion IsNullOrEmpty.", null, DtSeitonFaxConfigFileErrorType.FileVersionError);
                }

                Version fileVersion = null;
                try
                {
                    // Version needs two to four numeric parts, so text such as 1 on its own
                    // throws. That case is reported as FileVersionError, with the parse error kept
                    // as the inner exception.
                    fileVersion = new Version(versionString);
                }
                catch (Exception ex)
                {
                    throw new CDtSeitonFaxConfigFileException("FileVersion Error.", ex, DtSeitonFaxConfigFileErrorType.FileVersionError);
                }

                // Only the major part is checked: 1.0 and 1.5 pass, while 2.0 is rejected. Minor,
                // build and revision are never compared.
                if (fileVersion.Major != FILE_VERSION_MAJOR_SUPPORT_VERSION)
                {
                    throw new CDtSeitonFaxConfigFileException("FileVersion[" + fileVersion.Major + "] is not supported.", DtSeitonFaxConfigFileErrorType.FileVersionError);
                }

                // FolderRule
                XmlNode folderNode = root.SelectSingleNode("FolderRule");
                if (folderNode == null)
                {
                    throw new CDtSeitonFaxConfigFileException("FolderRuleNode is null.", DtSeitonFaxConfigFileErrorType.FolderRuleError);
                }

                string folderRule = folderNode.InnerText;
                DtMonitorTargetType monitorTargetType = DtMonitorTargetType.None;

                // Unlike the other required fields, FolderRule may be empty. An empty element
                // means no dated subfolders and sets SeitonFaxWithoutFolderRule.
                if ("".Equals(folderRule))
                {
                    monitorTargetType = DtMonitorTargetType.SeitonFaxWithoutFolderRule;
                }
                else if (FAX_RECEIVE_MONTH.Equals(folderRule) || FAX_RECEIVE_DATE.Equals(folderRule) || FAX_RECEIVE_MONTH_SEPARATOR_FAX_RECEIVE_DATE.Equals(folderRule))
                {
                    monitorTargetType = DtMonitorTargetType.SeitonFax;
                }
                else
                {
                    throw new CDtSeitonFaxConfigFileException("FolderRule[" + folderRule + "]  is not supported.", null, DtSeitonFaxConfigFileErrorType.FolderRuleError);
                }

                // FileNameRule
                XmlNode fileNameNode = root.SelectSingleNode("FileNameRule");
                if (fileNameNode == null)
                {
                    throw new CDtSeitonFaxConfigFileException("FileNameRuleNode is null.", DtSeitonFaxConfigFileErrorType.FileNameRuleError);
                }

                string fileNameRule = fileNameNode.InnerText;
                if (string.IsNullOrEmpty(fileNameRule))
                {
                    throw new CDtSeitonFaxConfigFileException("FileNameRule IsNullOrEmpty.", null, DtSeitonFaxConfigFileErrorType.FileNameRuleError);
                }

                // CreatePath
                XmlNode createPathNode = root.SelectSingleNode("CreatePath");
                if (createPathNode == null)
                {
                    throw new CDtSeitonFaxConfigFileException("CreatePathNode is null.", DtSeitonFaxConfigFileErrorType.CreatePathError);
                }

                string createPath = createPathNode.InnerText;
                if (string.IsNullOrEmpty(createPath))
                {
                    throw new CDtSeitonFaxConfigFileException("CreatePath IsNullOrEmpty.", null, DtSeitonFaxConfigFileErrorType.CreatePathError);
                }

                // ChangedPath (Optional)
                string changedPath = null;

                // ChangedPath may be left out, and then it stays null. If the element is present
                // it must have text, or ChangedPathError is thrown.
                XmlNode cahnegdPathNode = root.SelectSingleNode("ChangedPath");
                if (cahnegdPathNode != null)
                {
                    changedPath = cahnegdPathNode.InnerText;
                    if (string.IsNullOrEmpty(changedPath))
                    {
                        throw new CDtSeitonFaxConfigFileException("ChangedPath IsEmpty.", null, DtSeitonFaxConfigFileErrorType.ChangedPathError);
                    }
                }

                ret = new CDtSeitonConfigData(appVersion, fileVersion, folderRule, fileNameRule, createPath, changedPath, monitorTargetType);
            }
            catch (CDtSeitonFaxConfigFileException)
            {
                // Rethrows the field errors raised above unchanged, so the general handler below
                // does not rewrap them as LoadError.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception, for example from loading the file, is logged and wrapped
                // as LoadError with the original kept as the inner exception.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtSeitonFaxConfigFileException("Load Error.", ex, DtSeitonFaxConfigFileErrorType.LoadError);
            }

            return ret;
        }
    }
}
