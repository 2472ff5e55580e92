/*
 * Wraps each remote document-service call in one uniform logging shell. This covers check-in and
 * check-out, list and content-type queries, versions, folders, items, the recycle bin, search and
 * users. Every public method writes a start entry, forwards its arguments unchanged to one of the
 * Lists, Versions, WebDocumentSerive or UserGroup objects, logs the result if the logger flag
 * allows, and writes an end entry in a finally block. Results and exceptions pass back to the
 * caller untouched, and the wrapper adds no validation, retries or conversion. The one static
 * logger is shared by every instance. toParameterValue and toStringSwitchData only turn results
 * into readable text for the result entry.
 */
using System;
using System.Security;
using System.Web.Services;
using System.Net;
using System.Xml;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// 新DM Web Service Wrapperクラス
    /// </summary>
    [CDtClassIdAttribute(4, 3, 19)]
    class CDtWebServiceWrapper : AbstractWebServiceWrapper
    {
        /// <summary>
        /// Static, so one logger object serves every wrapper instance, and any code in the same
        /// assembly can reach it through this internal field. Every public method below writes its
        /// start, result and end entries through it.
        /// </summary>
        internal static CDtLogging s_log = new CDtLogging();

        /// <summary>
        /// Passes the site path, credentials, timeout and connection group name straight to the
        /// base constructor. This class holds no instance state of its own beyond what the base
        /// keeps.
        /// </summary>
        public CDtWebServiceWrapper(string i_sitePath, ICredentials i_credentials,
            int i_serverTimeout, string i_connectionGroupName)
            : base(i_sitePath, i_credentials, i_serverTimeout, i_connectionGroupName)
        {
        }

		/// <summary>
		/// Same as the other constructor but also forwards an interface version string. The choice
		/// of overload only changes what the base receives; nothing in this class reads the
		/// version.
		/// </summary>
		public CDtWebServiceWrapper(string i_sitePath, ICredentials i_credentials,
                int i_serverTimeout, string i_ifVersion, string i_connectionGroupName)
			: base(i_sitePath, i_credentials, i_serverTimeout, i_ifVersion, i_connectionGroupName)
        {
        }

        /// <summary>
        /// Adds nothing to disposal because this class owns no resources itself. It must still call
        /// the base with the same flag so the base's cleanup runs on both the Dispose and finalizer
        /// paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        /// <summary>
        /// ファイルのチェックイン（ListsSoap）
        /// </summary>
        /// <param name="i_pageUrl">ファイル名</param>
        /// <param name="i_checkinComment">コメント</param>
        /// <param name="i_checkInType">チェックイン種別</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool CheckInFile(string i_pageUrl, string i_checkinComment,
                string i_checkInType)
        {
            // The method name is read once by reflection and reused as the label for the start,
            // end and result entries, so all three entries of one call carry the same name.
            string mname = MethodBase.GetCurrentMethod().Name;
            // An empty format with a null argument array writes a start entry without argument
            // values; the page URL, comment and check-in type are not recorded here.
            s_log.LogLocalFunctionStart(mname, string.Empty, null);
                
            // try/finally with no catch: an exception from the remote call is not handled here and
            // reaches the caller as thrown, while the end entry is still written on the way out.
            try
            {
                bool ret = false;
                // The service's bool reply is passed back unchanged; a false answer is not turned
                // into an exception or retried by this wrapper.
                ret = Lists.CheckInFile(i_pageUrl, i_checkinComment, i_checkInType);
                // The result text is built only when flag 2u is set, so with that flag off no
                // string is made from the result at all. The same value 2u is passed to LogComment
                // below.
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    // The key joins hour, minute, second and millisecond with no zero padding,
                    // then the method name; for example 9:05:07.042 gives "95742CheckInFile".
                    // DateTime.Now is local time, not UTC.
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // A bool has no typed branch in toParameterValue, so it falls to ToString and
                    // logs as True or False under a key ending in "-Res".
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                // Runs after a normal return and after an exception alike, so every start entry
                // written above is matched by an end entry.
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ファイルのチェックアウト（ListsSoap）
        /// </summary>
        /// <param name="i_pageUrl">ファイル名</param>
        /// <param name="i_checkoutToLocal">ローカルへのチェックアウトかどうか</param>
        /// <param name="i_lastmodified">最終更新日付</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool CheckOutFile(string i_pageUrl, string i_checkoutToLocal,
                string i_lastmodified)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // As with the other methods that pass an empty format, none of the three string
            // arguments appears in the start entry.
            s_log.LogLocalFunctionStart(mname, string.Empty, null);
                
            try
            {
                bool ret = false;
                // All three arguments are strings and are forwarded without parsing, so any check
                // on the to-local flag or the last-modified value happens at the service, not
                // here.
                ret = Lists.CheckOutFile(i_pageUrl, i_checkoutToLocal, i_lastmodified);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // Logs only the bool reply; to see which file was checked out, a reader of the
                    // log must rely on the surrounding entries.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                // Written even if CheckOutFile on Lists throws, keeping the start and end entries
                // paired.
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ファイルのチェックアウト取消し（ListsSOap）
        /// </summary>
        /// <param name="i_pageUrl">ファイル名</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool UndoCheckOut(string i_pageUrl)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);
                
            try
            {
                bool ret = false;
                // Only the page URL is sent; the bool reply is returned as received.
                ret = Lists.UndoCheckOut( i_pageUrl);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // The result key uses the method name UndoCheckOut read by reflection, so
                    // entries from this method can be told apart from the check-in and check-out
                    // ones.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

       
        
        /// <summary>
        /// ドキュメントライブラリのリスト参照（ListsSoap）
        /// </summary>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetListCollection()
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Takes no arguments, and the XmlNode reply is returned as the same reference that
                // came back from Lists.
                XmlNode ret = Lists.GetListCollection();
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // For an XmlNode, toParameterValue writes its OuterXml, the node's full markup
                    // including all children, so the whole collection lands in one log entry.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// 更新ドキュメント取得（リスト情報取得）（ListsSoap）
        /// </summary>
        /// <param name="i_listName">Listの名前</param>
        /// <param name="i_log">結果をログ出力するかどうか</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetList(string i_listName, 
                            bool   i_log)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // Unlike most methods here, this one writes an argument into the start entry: the list
            // name fills the {0} placeholder inside square brackets.
            s_log.LogLocalFunctionStart(mname, "i_listName=[{0}]", 
                                new object[] { i_listName });
            
                
            try
            {
                XmlNode ret = Lists.GetList(i_listName);
                // Two switches must both be on: the caller's i_log and logger flag 2u. Because of
                // the short-circuit &&, IsLogCommentFlg is not even asked when i_log is false, and
                // the reply's markup is never built.
                if (i_log && s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                // The XmlNode is returned whether or not it was logged; i_log affects logging
                // only, never the result.
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// コンテンツタイプ情報取得（ListsSoap）
        /// </summary>
        /// <param name="i_listName">Listの名前</param>
        /// <param name="i_contetnsTypeId">コンテンツタイプID</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetListContentType(string i_listName, 
                            string i_contetnsTypeId)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // Passes the list name and the content type ID to the start entry as the two format
            // arguments, in that order.
            s_log.LogLocalFunctionStart(mname, "i_listName=[{0}] i_contentsTypeId{[{1}]", 
                                new object[] { i_listName, i_contetnsTypeId });
                
            try
            {
                // Sends one list name and one content type ID to Lists and returns the XmlNode
                // reply unchanged.
                XmlNode ret = Lists.GetListContentType(i_listName, i_contetnsTypeId);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// コンテンツタイプ情報詳細取得（ListsSoap）
        /// </summary>
        /// <param name="i_listName">Listの名前</param>
        /// <param name="i_contetnsTypeId">コンテンツタイプID</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetListContentTypes(string i_listName, 
                            string i_contetnsTypeId)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, "i_listName=[{0}] i_contentsTypeId{[{1}]", 
                                new object[] { i_listName, i_contetnsTypeId });
                
            try
            {
                // Same arguments and the same logging as GetListContentType; only the remote
                // operation differs, here the plural GetListContentTypes on Lists.
                XmlNode ret = Lists.GetListContentTypes(i_listName, i_contetnsTypeId);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ドキュメントライブラリのリスト参照 アイテムの更新（ListsSoap）
        /// </summary>
        /// <param name="i_listName">列挙名</param>
        /// <param name="i_updates">アイテム設定情報</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode UpdateListItems(string i_listName, 
                                    XmlNode  i_updates)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // Only the list name is written at start; the i_updates node is not, so the changes
            // sent are not visible in the log, only the service's reply after them.
            s_log.LogLocalFunctionStart(mname, "i_listName=[{0}] ", 
                                new object[] { i_listName });
            
                
            try
            {
                // i_updates goes to the service as the same XmlNode the caller passed; it is not
                // checked or rebuilt here.
                XmlNode ret = Lists.UpdateListItems(i_listName, i_updates);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // The reply node is logged as its OuterXml, so per-item results returned by
                    // the service appear in full when flag 2u is on.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ドキュメントのバージョン情報取得（ListsSoap）
        /// </summary>
        /// <param name="i_strlistID">リストID</param>
        /// <param name="i_strlistItemID">リストアイテムID</param>
        /// <param name="i_strFieldName">フィールド名</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetVersionCollection(string i_strlistID, 
                                        string i_strlistItemID, 
                                        string i_strFieldName)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // All three identifiers are logged at start, in the same order as they are passed to
            // the call below: list ID, item ID, field name.
            s_log.LogLocalFunctionStart(mname, "i_strlistID=[{0}] i_strlistItemID=[{1}] i_strFieldName=[{2}]", 
                                new object[] { i_strlistID, i_strlistItemID, i_strFieldName });
            
                
            try
            {
                // The three strings are forwarded positionally; since all are strings, swapping
                // two of them would compile and still be sent.
                XmlNode ret = Lists.GetVersionCollection(
                                        i_strlistID,
                                        i_strlistItemID,
                                        i_strFieldName);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ドキュメントのバージョン情報取得（VersionsSoap）
        /// </summary>
        /// <param name="i_fileName">対象のファイルパス</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetVersions(string i_fileName)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, "i_fileName=[{0}] ", 
                                new object[] { i_fileName });
            
                
            try
            {
                // Goes to Versions instead of Lists; the logging shell around it is the same as
                // for the list calls.
                XmlNode ret = Versions.GetVersions(i_fileName);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // The version list comes back as an XmlNode and is logged as its full markup.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;

            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ドキュメントのバージョン情報復旧（VersionsSoap）
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_fileVersion">バージョン</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode RestoreVersion(string i_fileName, 
                                    string i_fileVersion)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // File name and version are both written at start, so each restore can be matched to
            // its target and version in the log.
            s_log.LogLocalFunctionStart(mname, "i_fileName=[{0}] i_fileVersion=[{1}]", 
                                new object[] { i_fileName, i_fileVersion });
                
            try
            {
                // The version string is passed to Versions unparsed; its format is the service's
                // concern.
                XmlNode ret = Versions.RestoreVersion(i_fileName, i_fileVersion);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// WEBサービスからバージョン取得
        /// </summary>
        /// <returns>Webサービスから取得した情報</returns>
        public VersionItem GetVersionInformation()
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Asks WebDocumentSerive for its version information and returns the VersionItem
                // as received.
                VersionItem ret = WebDocumentSerive.VersionInformation();
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // VersionItem has its own branch in toParameterValue, which lists its
                    // IFVersion and MappingInfo entries along with the install version and install
                    // language.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// WEBサービスから時刻関連の情報を取得
        /// </summary>
        /// <returns>Webサービスから取得した情報</returns>
        public DateStringInfoItem GetDateStringInformation()
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);
                
            try
            {
                // The DateStringInfoItem reply is handed back unchanged; this wrapper reads
                // nothing from it except for logging.
                DateStringInfoItem ret = WebDocumentSerive.DateStringInformation();
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // DateStringInfoItem has its own branch in toParameterValue, which also
                    // formats its two SwitchDate fields through toStringSwitchData.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// アクセスユーザ情報取得（WebDocumentSerive）
        /// </summary>
        /// <returns>戻り値をそのまま返します。</returns>
        public UserInformationItem GetAccessUserFromSite()
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Asks WebDocumentSerive for the accessing user and returns the
                // UserInformationItem reference as received.
                UserInformationItem ret = WebDocumentSerive.AccessUserFromSite();
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // UserInformationItem matches no typed branch in toParameterValue, so what is
                    // logged is whatever its ToString returns.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// サーバの制限情報取得する
        /// </summary>
        /// <param name="i_restrictionType">要求情報</param>
        /// <returns>Webサービスから取得した情報</returns>
        public string GetNameRestrict(int i_restrictionType)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // The restriction type number is not written to the start entry; only the returned
            // string is logged.
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // i_restrictionType is forwarded as given; which numbers are accepted is decided
                // by the service.
                string ret = WebDocumentSerive.GetNameRestrict(i_restrictionType);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // A string result matches none of the typed branches and reaches ToString,
                    // which for a string returns the string itself.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// クライアントがWebサービスにアクセスできるかチェックする
        /// </summary>
        /// <param name="i_clientKind">クライアントの種別</param>
        /// <param name="i_clientVersion">クライアントのバージョン</param>
        /// <param name="i_protocolVersion">通信プロトコルのバージョン</param>
        /// <param name="i_language">クライアント言語</param>
        /// <returns>Webサービスから取得した情報</returns>
        public string CanConnect(int i_clientKind,
                                                string  i_clientVersion,
                                                string i_protocolVersion,
                                                string  i_language)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // All four client details go to the service in one call. The answer is a string
                // rather than a bool, and this wrapper passes it on without reading it.
                string ret = WebDocumentSerive.CanConnect(i_clientKind, i_clientVersion,
                                                i_protocolVersion, i_language);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// フォルダ作成（WebDocumentSerive）
        /// </summary>
        /// <param name="i_destination">URL</param>
        /// <param name="i_name">フォルダ名</param>
        /// <param name="i_color">フォルダ色</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool CreateFolder(string i_destination, 
                                                string  i_name,
                                                string i_color)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Destination, name and color are forwarded unchanged; none of them appears in the
                // start entry, only the bool result in the result entry.
                bool ret = WebDocumentSerive.CreateFolder(i_destination, i_name, i_color);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// 削除可否の取得（WebDocumentSerive）
        /// </summary>
        /// <param name="i_destination">URL</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool CanRemove(string i_destination)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Only the destination URL is sent; the bool reply is returned exactly as the
                // service gave it.
                bool ret = WebDocumentSerive.CanRemove(i_destination);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// アイテムの属性値の設定（WebDocumentSerive）
        /// </summary>
        /// <param name="i_destination">URL</param>
        /// <param name="i_properties">属性値情報</param>
        /// <param name="i_incrementVersion">バージョン情報をアップするかどうか</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool UpdateItemProperties(string i_destination, 
                                ItemProperty[] i_properties, 
                                bool i_incrementVersion)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // The ItemProperty array and the increment flag are forwarded as given.
                // toParameterValue has an ItemProperty[] branch, but this method logs only its
                // bool result.
                bool ret = WebDocumentSerive.UpdateItemProperties(
                                    i_destination,
                                    i_properties,
                                    i_incrementVersion);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

		/// <summary>
        /// アイテムの削除（WebDocumentSerive）
        /// </summary>
        /// <param name="i_destination">URL</param>
        /// <param name="i_operationKind">操作種別</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool DeleteListItem(string i_destination,
                                int i_operationKind)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // i_operationKind is an int forwarded without any range check; its meaning is left
                // to the service.
                bool ret = WebDocumentSerive.DeleteListItem(
                                        i_destination,
                                        i_operationKind);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }
        
        /// <summary>
        /// アイテムを移動する
        /// </summary>
        /// <param name="i_source">移動元のアイテムへのURLを指定する</param>
        /// <param name="i_destination">移動先のアイテムへのURL</param>
        /// <param name="i_overwrite">URL が示す場所のアイテムを上書きするか。URL がフォルダであった場合、そのフォルダ以下のアイテムは上書きを再帰的に行う</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool MoveItem(string i_source, 
                                    string i_destination, 
                                    bool i_overwrite)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Source, destination and overwrite flag go in that order. Both URLs are plain
                // strings, so swapping them would still compile and would be sent as written.
                bool ret = WebDocumentSerive.MoveItem(
                                        i_source,
                                        i_destination,
                                        i_overwrite);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// アイテムをコピーする。
        /// </summary>
        /// <param name="i_source">移動元のアイテムへのURLを指定する</param>
        /// <param name="i_destination">移動先のアイテムへのURL</param>
        /// <param name="i_overwrite">URL が示す場所のアイテムを上書きするか。URL がフォルダであった場合、そのフォルダ以下のアイテムは上書きを再帰的に行う</param>
        /// <param name="i_recursive">フォルダ階層構造も含めてコピーするかどうか</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool CopyItem(string i_source, 
                                    string i_destination, 
                                    bool i_overwrite,
                                    bool i_recursive)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // i_recursive follows the overwrite flag; the two bools sit side by side, so their
                // order in this call decides which option the service sees.
                bool ret = WebDocumentSerive.CopyItem(
                                        i_source,
                                        i_destination,
                                        i_overwrite,
                                        i_recursive);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }

                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }
        
        /// <summary>
        /// ドキュメントリスト属性取得（WebDocumentSerive）
        /// </summary>
        /// <param name="i_listName">リスト名</param>
        /// <param name="i_viewName">ビュー名</param>
        /// <param name="i_query">抽出条件</param>
        /// <param name="i_viewFields">属性情報</param>
        /// <param name="i_rowLimit">取得アイテム数</param>
        /// <param name="i_queryOptions">例外的に取得する情報</param>
        /// <param name="i_webID">WebID</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetListItems(string i_listName, 
                                string i_viewName, 
                                XmlNode i_query, 
                                XmlNode i_viewFields, 
                                string i_rowLimit, 
                                XmlNode i_queryOptions, 
                                string i_webID)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            // None of the seven arguments are written at start, including the query, view field
            // and query option nodes.
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Sent to WebDocumentSerive, not Lists, though it takes list-style arguments.
                // i_rowLimit is a string and is forwarded unparsed along with the web ID.
                XmlNode ret = WebDocumentSerive.GetListItems(
                                i_listName,
                                i_viewName,
                                i_query,
                                i_viewFields,
                                i_rowLimit,
                                i_queryOptions,
                                i_webID);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // The returned items are logged as the reply node's full OuterXml, which can
                    // be large when many rows come back.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }

                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

	    /// <summary>
        /// アップロード可否の取得（WebDocumentSerive）
        /// </summary>
        /// <param name="i_destination">アップロード先</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool CanUpload(string i_destination)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Only the upload destination is sent; the bool reply is returned unchanged.
                bool ret = WebDocumentSerive.CanUpload(
                                        i_destination);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// 削除したアイテム情報一覧取得（WebDocumentSerive）
        /// </summary>
        /// <param name="i_query">クエリ発行の情報</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public RecycleBinItemList GetRecycleBinItemList(RecycleBinQuery i_query)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // toParameterValue has a RecycleBinQuery branch, but here only the result is
                // logged. The RecycleBinItemList result matches no typed branch and is logged
                // through ToString.
                RecycleBinItemList ret = WebDocumentSerive.GetRecycleBinItemList(
                                        i_query);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// 削除アイテムの復元（WebDocumentSerive）
        /// </summary>
        /// <param name="i_idArray">削除アイテムのID</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool RestoreRecycleBinItems(string[] i_idArray)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // The whole ID array is forwarded in one call, and the single bool reply covers
                // the whole array, not each ID.
                bool ret = WebDocumentSerive.RestoreRecycleBinItems(
                                        i_idArray);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// 削除アイテムの削除（WebDocumentSerive）
        /// </summary>
        /// <param name="i_idArray">削除アイテムのID</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool DeleteRecycleBinItems(string[] i_idArray)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // Same shape as the restore call: the array goes in whole, and one bool comes back
                // for all of it.
                bool ret = WebDocumentSerive.DeleteRecycleBinItems(
                    i_idArray);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ドキュメント検索（WebDocumentSerive）
        /// </summary>
        /// <param name="i_query">クエリ発行の情報</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public SearchItemList ExecuteSearchQuery(SearchQuery i_query)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // The SearchQuery is forwarded as given; its paging fields such as StartRow and
                // RowLimit are not checked here.
                SearchItemList ret = WebDocumentSerive.ExecuteSearchQuery(
                                        i_query);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    // SearchItemList has no branch in toParameterValue and is logged through its
                    // ToString.
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }

                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// ファイル属性の設定（WebDocumentSerive）
        /// </summary>
        /// <param name="i_destination">URL</param>
        /// <param name="i_properties">属性値情報</param>
        /// <returns>戻り値をそのまま返します。</returns>
        public bool UpdateFileProperties(string i_destination, 
                                FileProperty[] i_properties)
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                 // The FileProperty array is forwarded as given, and only the bool reply is
                 // logged, not the properties that were sent.
                 bool ret = WebDocumentSerive.UpdateFileProperties(
                                i_destination,
                                i_properties);
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }

                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// サーバからユーザ情報取得（UserGroupSoap）
        /// </summary>
        /// <returns>戻り値をそのまま返します。</returns>
        public XmlNode GetUserCollectionFromSite()
        {
            string mname = MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(mname, string.Empty, null);

            try
            {
                // The one method here that goes to UserGroup. The reply is an XmlNode and is
                // logged as its OuterXml.
                XmlNode ret = UserGroup.GetUserCollectionFromSite();
                if (s_log.IsLogCommentFlg(2u))
                {
                    DateTime dt = DateTime.Now;
                    string key = string.Format("{0}{1}{2}{3}{4}",
                                    dt.Hour, dt.Minute, dt.Second,
                                    dt.Millisecond, mname);
                    s_log.LogComment(key + "-Res", toParameterValue(ret),
                                                                2u);
                }
                
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(mname, string.Empty, null);
            }
        }

        /// <summary>
        /// Turns a value into log text by testing types in a fixed order and returning from the
        /// first match; a value matched by no branch falls to ToString at the end.
        /// </summary>
        private static string toParameterValue(object parameter)
        {
            // Checked first because each later test uses an as-cast. Without it, null would pass
            // every cast and then fail on ToString at the end.
            if (parameter == null)
            {
                return "null";
            }

            XmlNode node = parameter as XmlNode;
            if (node != null)
            {
                // OuterXml covers the node's own tag and attributes plus all descendants, not just
                // its inner content.
                return node.OuterXml;
            }

            FileProperty[] fileProperties = parameter as FileProperty[];
            if (fileProperties != null)
            {
                // Each property becomes "name:=value," followed by a line break. For example, one
                // property Title with a null value gives
                // "WebDocumentService.FileProperty{Title:=null," then a line break and "}".
                StringBuilder strFp = new StringBuilder("WebDocumentService.FileProperty{");
                foreach (FileProperty fp in fileProperties)
                {
                    // A null PropertyValue is written as the word null instead of appending
                    // nothing after ":=".
                    strFp.Append(fp.PropertyName).Append(":=")
                        .Append(fp.PropertyValue == null ? "null" : fp.PropertyValue).Append(",\n");
                }
                return strFp.Append("}").ToString();
            }

            ItemProperty[] itemProperties = parameter as ItemProperty[];
            if (itemProperties != null)
            {
                // Same layout as the FileProperty branch, with the ItemProperty prefix and the
                // same null handling.
                StringBuilder strIp = new StringBuilder("WebDocumentService.ItemProperty{");
                foreach (ItemProperty ip in itemProperties)
                {
                    strIp.Append(ip.PropertyName).Append(":=")
                        .Append(ip.PropertyValue == null ? "null" : ip.PropertyValue).Append(",\n");
                }
                return strIp.Append("}").ToString();
            }

            SearchQuery searchQuery = parameter as SearchQuery;
            if (searchQuery != null)
            {
                StringBuilder strSq = new StringBuilder("WebDocumentService.SearchQuery{");
                // String fields appear as they are or as the word null. RowLimit and StartRow are
                // formatted with the invariant culture, so their text does not follow the current
                // culture.
                strSq.Append("KeywordInclusion:=").Append(searchQuery.KeywordInclusion == null ? "null" : searchQuery.KeywordInclusion).Append(",");
                strSq.Append("QueryText:=").Append(searchQuery.QueryText == null ? "null" : searchQuery.QueryText).Append(",");
                strSq.Append("RowLimit:=").Append(searchQuery.RowLimit.ToString(CultureInfo.InvariantCulture)).Append(",");
                strSq.Append("StartRow:=").Append(searchQuery.StartRow.ToString(CultureInfo.InvariantCulture)).Append(",");
                // Every field ends with a comma, so the text closes with ",}", for example
                // "...StartRow:=0,}".
                return strSq.Append("}").ToString();
            }

            RecycleBinQuery recycleBinQuery = parameter as RecycleBinQuery;
            if (recycleBinQuery != null)
            {
                StringBuilder strRq = new StringBuilder("WebDocumentService.RecycleBinQuery{");
                // RowLimit uses the invariant culture, while the string fields
                // ItemCollectionPosition and OrderBy are shown as they are or as null.
                strRq.Append("RowLimit:=").Append(recycleBinQuery.RowLimit.ToString(CultureInfo.InvariantCulture)).Append(",");
                strRq.Append("ItemCollectionPosition:=").Append(recycleBinQuery.ItemCollectionPosition == null ? "null" : recycleBinQuery.ItemCollectionPosition).Append(",");
                strRq.Append("OrderBy:=").Append(recycleBinQuery.OrderBy == null ? "null" : recycleBinQuery.OrderBy).Append(",");
                // IsAscending is turned into text with ToString and no culture argument.
                strRq.Append("IsAscending:=").Append(recycleBinQuery.IsAscending.ToString()).Append(",");
                return strRq.Append("}").ToString();
            }

            VersionItem versionItem = parameter as VersionItem;
            if (versionItem != null)
            {
                StringBuilder strVi = new StringBuilder("WebDocumentService.VersionItem{");
                strVi.Append("IFVersion:={");
                // Each IFVersion entry is followed by a comma inside braces; for example, entries
                // a and b give "IFVersion:={a,b,}". The closing brace is followed directly by the
                // next field name.
                foreach (string ifVersion in versionItem.IFVersion)
                {
                    strVi.Append(ifVersion + ",");
                }
                strVi.Append("}");
                strVi.Append("InstallVersion:=").Append(versionItem.InstallVersion.ToString(CultureInfo.InvariantCulture)).Append(",");
                strVi.Append("MappingInfo:={");
                // MappingInfo is listed the same way as IFVersion, one entry plus comma per
                // element inside its own braces.
                foreach (string mappingInfo in versionItem.MappingInfo)
                {
                    strVi.Append(mappingInfo + ",");
                }
                strVi.Append("}");
                strVi.Append("InstallLanguage:=").Append(versionItem.InstallLanguage.ToString(CultureInfo.InvariantCulture)).Append(",");
                return strVi.Append("}").ToString();
            }

            DateStringInfoItem dateInfo = parameter as DateStringInfoItem;
            if (dateInfo != null)
            {
                StringBuilder strDi = new StringBuilder("WebDocumentService.DateStringInfoItem{");
                // Both SwitchDate fields go through toStringSwitchData, which returns an empty
                // string for null, so a missing date shows as "DaylightDate:=,".
                strDi.Append("DaylightDate:=").Append(toStringSwitchData(dateInfo.DaylightDate)).Append(",");
                strDi.Append("DaylightGapMinute:=").Append(dateInfo.DaylightGapMinute).Append(",");
                strDi.Append("ExpectedPatterns:={");
                // The expected patterns are listed inside braces with a comma after each, in array
                // order.
                foreach (string pattern in dateInfo.ExpectedPatterns)
                {
                    strDi.Append(pattern + ",");
                }
                strDi.Append("}");
                strDi.Append("HasDaylightTime:=").Append(dateInfo.HasDaylightTime).Append(",");
                strDi.Append("Lcid:=").Append(dateInfo.Lcid).Append(",");
                strDi.Append("MinuteToUtc:=").Append(dateInfo.MinuteToUtc).Append(",");
                strDi.Append("StandardDate:=").Append(toStringSwitchData(dateInfo.StandardDate)).Append(",");
                strDi.Append("StandardGapMinute:=").Append(dateInfo.StandardGapMinute).Append(",");
                return strDi.Append("}").ToString();
            }

            string[] strings = parameter as string[];
            if (strings != null)
            {
                // A string array prints as "String[]{" plus each element and a comma, then "}". A
                // null element adds only its comma, because concatenating null with "," gives ",".
                StringBuilder strArray = new StringBuilder("String[]{");
                foreach (string str in strings)
                {
                    strArray.Append(str + ",");
                }
                return strArray.Append("}").ToString();
            }

            // The last resort for every other type, including bool, string and the service result
            // types with no branch above. A bool gives True or False.
            return parameter.ToString();
        }

		/// <summary>
		/// Formats a SwitchDate as its five fields in the order Month, Week, Hour, Minute,
		/// DayOfWeek, each followed by a comma.
		/// </summary>
		private static string toStringSwitchData(SwitchDate sd)
		{
			// Null gives an empty string rather than the word null, unlike toParameterValue, so
			// the caller's field label is followed directly by its comma.
			if (sd == null)
			{
				return string.Empty;
			}
        	
			StringBuilder strSd = new StringBuilder("WebDocumentService.SwitchDate{");
			strSd.Append("Month:=").Append(sd.Month).Append(",");
			strSd.Append("Week:=").Append(sd.Week).Append(",");
			strSd.Append("Hour:=").Append(sd.Hour).Append(",");
			strSd.Append("Minute:=").Append(sd.Minute).Append(",");
			strSd.Append("DayOfWeek:=").Append(sd.DayOfWeek).Append(",");
			// The closing brace follows the last comma, for example "...DayOfWeek:=0,}" for a
			// DayOfWeek value that prints as 0.
			return strSd.Append("}").ToString();
		}
    }
}
