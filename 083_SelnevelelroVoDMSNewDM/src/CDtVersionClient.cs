/*
 * Wraps the web service calls for version control on DMS files: check-in, check-out, undoing a
 * check-out, listing and restoring versions, and downloading one version. Each public method
 * validates the item as a file inside the cabinet before it calls the server. GetVersions builds
 * the history list from the version XML and maps each login name to a display name through the
 * site's user collection. UpdateEditorValues then overwrites the editor and the date of matching
 * entries with data from a list query. DownloadVersion uses GetVersions to find the URL of the
 * requested version before downloading it over WebDAV.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Data;


namespace Selnevel.elroVo.DMS.NewDM
{
    using Selnevel.elroVo.Common;

    /// <summary>
    /// Instances carry no state across calls except m_dateTimeConvertTemplate, which GetVersions
    /// reconfigures on each call.
    /// </summary>
    internal class CDtVersionClient
    {
        #region 内部定数

        /// <summary>
        /// Field name passed to the list query and used to match its rows to history entries by
        /// version string.
        /// </summary>
        private const string VERSION_FIELD_NAME = "_UIVersionString";
        #endregion

        #region プロパティ

        public CDtClientEnvironment ClientEnvironment { get; set; }
        /// <summary>
        /// Parses the created attribute of version nodes; its server date settings are assigned at
        /// the start of each GetVersions call.
        /// </summary>
        private CDtDateTimeConvertor m_dateTimeConvertTemplate =
            new CDtDateTimeConvertor("yyyy/MM/dd HH:mm");
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Kept private so that instances are created only with an environment.
        /// </summary>
        private CDtVersionClient()
        {
        }

        public CDtVersionClient(CDtClientEnvironment i_environment)
        {
            ClientEnvironment = i_environment;
        }
        
        #endregion

        #region チェックイン、チェックアウト

        /// <summary>
        /// チェックイン
        /// </summary>
        /// <param name="i_item">チェックインする項目</param>
        /// <param name="i_versionUpType">バージョンアップの種類</param>
        /// <param name="i_comment">チェックイン理由</param>
        /// <returns>項目</returns>
        public CDtItem CheckIn(CDtItem i_item, int i_versionUpType, string i_comment)
        {

            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateFileArgument(i_item);

            // Only after this cabinet check does the method call the service; check-in, check-out
            // and undo all use this order.
            ClientEnvironment.CheckCabinetExists();
            //API呼び出し
            bool result = ClientEnvironment.WebServiceCommunicator.CheckInFile(
                ClientEnvironment.SitePath,
                i_item.Location,
                i_comment,
                i_versionUpType.ToString(new NumberFormatInfo()));
            // The service answers with a boolean; false becomes an argument exception.
            if (!result)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance("CheckInFile service was failed. result:=false");
            }

            // Nothing is returned to the caller; the checked-in item is not read back.
            return null;
        }


        /// <summary>
        /// チェックアウト
        /// </summary>
        /// <param name="i_item">チェックアウトする項目</param>
        public void CheckOut(CDtItem i_item)
        {
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateFileArgument(i_item);

            // Same argument check, cabinet check and service call order as CheckIn.
            ClientEnvironment.CheckCabinetExists();
            //API呼び出し
            bool isResult = ClientEnvironment.WebServiceCommunicator.CheckOutFile(
                ClientEnvironment.SitePath,
                i_item.Location,
                "false", // オーバーライドファラグはfalseを指定
                null);

            // A false answer from the service becomes an argument exception, as in CheckIn.
            if (!isResult)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance("CheckOutFile service was failed. result:=false");
            }
        }

        /// <summary>
        /// チェックアウトの取り消し
        /// </summary>
        /// <param name="i_item">チェックアウトを取り消す項目</param>
        public void UndoCheckOut(CDtItem i_item)
        {
            // 引数のチェック
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateFileArgument(i_item);

            // Same argument check, cabinet check and service call order as CheckIn.
            ClientEnvironment.CheckCabinetExists();
            //API呼び出し
            bool isResult = ClientEnvironment.WebServiceCommunicator.UndoCheckOut(
                ClientEnvironment.SitePath,
                i_item.Location);

            // A false answer from the service becomes an argument exception, as in CheckIn.
            if (!isResult)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance("UndoCheckOut service was failed. result:=false");
            }
        }
        #endregion

        /// <summary>
        /// 文書の過去バーション情報を取得します。
        /// </summary>
        /// <param name="i_item">文書パス</param>
        /// <returns>バージョン情報</returns>
        public virtual IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            // Unlike CheckIn, no cabinet check runs here; the item is addressed by its path
            // relative to the site.
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateFileArgument(i_item);

            XmlNode versionsNode = ClientEnvironment.WebServiceCommunicator.GetVersionsNode(
                ClientEnvironment.SitePath, CDtItemParser.GetPathFromSite(i_item, ClientEnvironment));

            // Fetched once per call, so each version node needs only a dictionary lookup to find
            // its editor.
            IDictionary<string, string> userDictionary = createUserDictionary(
                ClientEnvironment.WebServiceCommunicator.GetUserCollectionFromSiteNode(ClientEnvironment.SitePath));

            XmlNodeList versionNodes = CDtXmlParser.ParseVersionNodes(versionsNode);

            IList<CDtHistoryInfo> histories = new List<CDtHistoryInfo>();
            // Set on each call, so the shared template uses the current environment's date
            // settings.
            m_dateTimeConvertTemplate.ServerDateStrInfo = ClientEnvironment.ServerDateInfo;
            // File sizes are parsed with the current culture's number format.
            NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat;
            foreach (XmlNode node in versionNodes)
            {
                CDtHistoryInfo info = new CDtHistoryInfo();

                string version = node.Attributes["version"].Value;
                // If "@" occurs anywhere in the version, the first character is dropped: "@3.0"
                // becomes "3.0".
                if (version.IndexOf("@", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    version = version.Substring(1);
                }
                info.Version = version;
                info.VersionLocation = node.Attributes["url"].Value;
                info.CheckinComment = node.Attributes["comments"].Value;
                info.Editor = getDisplayNameFrom(userDictionary, node.Attributes["createdBy"].Value);
                // Int64.Parse throws on a missing or non-numeric size, which ends the whole
                // listing.
                info.FileSize = Int64.Parse(node.Attributes["size"].Value, numberFormat);

                try
                {
                    // Only a bad date is tolerated; Created keeps its default value and the entry
                    // is still added.
                    info.Created = m_dateTimeConvertTemplate.Parse(node.Attributes["created"].Value, false);
                }
                catch (FormatException ex)
                {
                    s_log.LogComment(CDtLogging.CommentType.WARNING,
                        "Ignore Exception : method={0} : ex={1} : message={2}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                    
                    // 日付の形式がデータの問題で不正な場合でも、WebServiceは成功しているので
                    // 例外にはせず、ここではログ出力のみ行う。
                }

                histories.Add(info);
            }
            return histories;
        }
        
        /// <summary>
        /// Updates io_histroyInfoList in place from a second query keyed by i_itemId, replacing
        /// Editor and Created on each entry whose version string matches a returned row.
        /// </summary>
        internal void UpdateEditorValues(IList<CDtHistoryInfo> io_histroyInfoList, string i_itemId)
        {  
            XmlNodeList versionNodeList = CDtXmlParser.ParseListsVersionNodes(
                ClientEnvironment.WebServiceCommunicator.GetVersionCollectionNode(
                ClientEnvironment.SitePath, ClientEnvironment.GUID , i_itemId , VERSION_FIELD_NAME));

            // The Modified attribute is parsed in this ISO-like UTC pattern, not in the pattern
            // used by GetVersions.
            CDtDateTimeConvertor convert = new CDtDateTimeConvertor("yyyy-MM-ddTHH:mm:ssZ");
            foreach (XmlNode versionNode in versionNodeList)
            {
                XmlAttribute versionAttr = versionNode.Attributes[VERSION_FIELD_NAME];
                // Rows without a version field, and versions not found in the list, are skipped.
                if (versionAttr != null)
                {
                    // SingleOrDefault throws if two entries share the same version string.
                    CDtHistoryInfo histInfo = io_histroyInfoList.SingleOrDefault(x => x.Version == versionAttr.Value);
                    if (histInfo != null)
                    {
                        // The editor comes from the row's Editor text, not from the user
                        // dictionary used by GetVersions.
                        histInfo.Editor = getEditorDisplayName(versionNode);
                        
                        // 秒以下をゼロにして更新日時を設定する。
                        
                        string versionModifiedString = versionNode.Attributes["Modified"].Value;
                        DateTime versionModified = convert.Parse(versionModifiedString, true);
                        // The seconds component is subtracted, so 10:15:42 becomes 10:15:00,
                        // matching the minute precision of the "yyyy/MM/dd HH:mm" template.
                        histInfo.Created = versionModified.AddSeconds(-versionModified.Second);
                        
                    }
                }
            }
        }

        #region RestoreVerion

        #region RestoreVersion
        public void RestoreVersion(CDtItem i_item, string i_versionString)
        {
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateFileArgument(i_item);
            CDtArgumentValidator.ValidateArgument(i_versionString);
            // The item is addressed by its site-relative path, and the service's result node is
            // handed to the parser.
            CDtXmlParser.ParseResultNode(ClientEnvironment.WebServiceCommunicator.RestoreVersionNode(
                ClientEnvironment.SitePath, CDtItemParser.GetPathFromSite(i_item, ClientEnvironment), i_versionString));
        }
        #endregion
        #endregion

        #region DownloadVersion

        #region DownloadVersion
        public void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionString, bool i_force)
        {
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateFileArgument(i_item);
            CDtArgumentValidator.ValidateArgument(i_versionString);

            // Fetches the full history on each call only to look up the URL of the requested
            // version.
            IList<CDtHistoryInfo> histories = GetVersions(i_item);
            try
            {
                // Single throws InvalidOperationException when no entry, or more than one, has
                // this version.
                string location = histories.Single(x => x.Version == i_versionString).VersionLocation;
                new CDtWebdavClient(ClientEnvironment).Download(location, i_destPath, i_force);
            }
            // InvalidOperationExceptionは詳細捕捉できないので変換してthrow
            catch (InvalidOperationException ex)
            {
                s_log.LogErrorException(ex);
                // Every InvalidOperationException raised in the try block, including one from
                // Download, is logged and rethrown as an argument exception that keeps the
                // original as its inner exception.
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance(ex.Message, ex);
            }
        }
        #endregion
        #endregion

        #region 非公開メソッド


        /// <summary>
        /// Maps LoginName to Name for each child of the first child of the user node; a repeated
        /// login name makes Dictionary.Add throw.
        /// </summary>
        private static IDictionary<string, string> createUserDictionary(XmlNode userGroupNode)
        {
            XmlNode collectionNode = userGroupNode.FirstChild;

            IDictionary<string, string> userDictionary = new Dictionary<string, string>();
            foreach (XmlNode node in collectionNode.ChildNodes)
            {
                // Keyはログイン名
                userDictionary.Add(node.Attributes["LoginName"].Value, node.Attributes["Name"].Value);
            }

            return userDictionary;
        }
        /// <summary>
        /// Returns the display name when it is found and not empty; otherwise it returns the login
        /// name, so an editor is never left blank.
        /// </summary>
        private static string getDisplayNameFrom(IDictionary<string, string> userDic, string userNameOfVersion)
        {
            string displayName;
            if (userDic.TryGetValue(userNameOfVersion, out displayName) &&
                !((displayName == null) || (displayName.Length == 0)))
            {
                return displayName;
            }
            // 見つからない場合はログイン名を返す。
            return userNameOfVersion;
        }

        /// <summary>
        /// Example: "a,b,#c" splits into three parts; the last one, "#c", loses its leading "#" and
        /// gives "c". Text without a comma is used whole.
        /// </summary>
        private static string getEditorDisplayName(XmlNode i_listsVersionNode)
        {
            // 最後の「,」の後の部分から先頭の「#」を削除する。
            string[] temps = i_listsVersionNode.Attributes["Editor"].Value.Split(',');
            return temps[temps.Length - 1].TrimStart('#');
        }
        #endregion

        #region ロガー

        /// <summary>
        /// A single static logger shared by all instances; GetVersions uses it for warnings and
        /// DownloadVersion for errors.
        /// </summary>
        internal static CDtLogging s_log = new CDtLogging();
        #endregion
    }
}
