/*
 * Stores cabinet accounts in an XML file kept by CDtFileDB, one Account element each with
 * CabinetId, AuthType, UserName, Password and Domain attributes, and serves as the base for the
 * cache store. Reads use LINQ to XML over an XDocument. Writes load an XmlDocument, find the
 * existing entry with an XPath query, replace or remove it and save the whole document back.
 * Matching ignores case on the cabinet ID and is exact on the auth type. Damaged XML or an entry
 * missing a required attribute is logged and answered by deleting and recreating the file from the
 * template, so callers see an empty store rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;
using Selnevel.elroVo.DMS.Exception;
using System.Security.AccessControl;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Derived stores replace accuntDB and accountXPathTemplate in their constructors to point at a
    /// different file and root element.
    /// </summary>
    internal class CDtDBAccessor : IDtDBAccess
    {
 
        /// <summary>
        /// Holds the file path and template. Every read and write goes through it, and
        /// RemoveAllCache recreates the file from its template.
        /// </summary>
        protected CDtFileDB accuntDB;

        /// <summary>
        /// Set once by the static constructor to DBFile.dat inside the local application data
        /// folder that CreateDB makes.
        /// </summary>
        internal static string DBFilePath;

        internal XmlDocument dbFileTemplate;

        /// <summary>
        /// {0} and {1} receive XPath literals from parseXPathString. translate lowercases only the
        /// ASCII letters of the stored CabinetId, matching the lowercased ID that searchAccount
        /// inserts.
        /// </summary>
        protected string accountXPathTemplate = "/Accounts/Account[translate(@CabinetId, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')={0} and @AuthType={1}]";
       
        /// <summary>
        /// [static-constructor]
        /// スレッドセーフを保証する。
        /// </summary>
        static CDtDBAccessor()
        {
            // 接続情報パスワードDBファイルの保存パスを決める。
            DBFilePath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + Path.DirectorySeparatorChar + "DBFile.dat";
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtDBAccessor()
        {
            // The template is an empty Accounts root, which CDtFileDB writes when the file is
            // missing or has been reset.
            dbFileTemplate = new XmlDocument();
            XmlDeclaration declaration = dbFileTemplate.CreateXmlDeclaration("1.0", "utf-8", "yes");
            dbFileTemplate.AppendChild(declaration);
            dbFileTemplate.AppendChild(dbFileTemplate.CreateElement("Accounts"));

            accuntDB = new CDtFileDB(DBFilePath, dbFileTemplate);
        }

        /// <summary>
        ///指定したキャビネットに一致するアカウント情報が存在するか確認し、見つかった場合アカウント情報オブジェクトを作成して返す。
        /// </summary>
        /// <param name="i_cabinetId">条件とするキャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証形式名</param>
        /// <returns>アカウント情報</returns>
        public IDtAccount GetCache(string i_cabinetId, string i_connectorAddinTokenName)
        {
            IDtAccount result = null;
            if (accuntDB == null)
            {
                return null;
            }
            try
            {
                // getCacheForXML throws CDtPasswordDBException for an entry lacking attributes,
                // and CDtFileDB throws it after repeated IO failures. Either way the store is
                // reset and null is returned.
                result = getCacheForXML(accuntDB.GetXDocument(), i_cabinetId, i_connectorAddinTokenName);
            }
            catch (CDtPasswordDBException ex /*XMLファイルへの参照で失敗*/)
            {
                // 例外扱いとしない（破損が原因だから）
                CDtLoggerBasics.LogException(ex);
                RemoveAllCache();
                return result;
            }
            catch (XmlException ex /*XMLファイルへの参照で失敗*/)
            {
                // 例外扱いとしない（破損が原因だから）
                CDtLoggerBasics.LogException(ex);
                RemoveAllCache();
                return result;
            }

            return result;
        }

        /// <summary>
        /// 指定したキャビネットに一致するアカウント情報が存在するか確認し、見つかった場合アカウント情報オブジェクトを作成して返す。
        /// </summary>
        /// <remarks>
        /// キャビネットIDと認証形式名 が一致していた場合のみアカウント情報オブジェクトを作成する。
        /// </remarks>
        /// <param name="i_xDoc">参照するxml。</param>
        /// <param name="i_cabinetId">条件とするキャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証形式名</param>
        /// <returns>アカウント情報</returns>
        /// <exception cref="CDtPasswordDBException">xmlデータが壊れている</exception>
        protected static IDtAccount getCacheForXML(XDocument i_xDoc, string i_cabinetId, string i_connectorAddinTokenName)
        {
            IDtAccount result = null;
            // Descendants finds Account elements at any depth, so the same query serves both this
            // Accounts root and the AccountCache/Accounts layout of the cache file.
            IEnumerable<XElement> accountElements = i_xDoc.Descendants("Account");

            // Validation covers every Account element, not just the matching one, so one damaged
            // entry makes the whole lookup fail.
            if (accountElements.Any(x => (x.Attribute("CabinetId") == null) ||
                        (x.Attribute("AuthType") == null) ||
                        (x.Attribute("UserName") == null) ||
                        (x.Attribute("Password") == null) ||
                        (x.Attribute("Domain") == null)))
            {
                //属性持ってないものが見つかったので失敗。
                throw CDtPasswordDBException.NewInstance("Required Attributes not found in 'account.xml'.");
            }

            // The cabinet ID is compared with OrdinalIgnoreCase while the auth type must match
            // exactly. For example, "ABC" finds an entry stored as "abc" only under the same
            // AuthType.
            IEnumerable<XElement> queryElement = accountElements.Where (x => i_cabinetId.Equals(x.Attribute("CabinetId").Value, StringComparison.OrdinalIgnoreCase) &&
                        i_connectorAddinTokenName.Equals(x.Attribute("AuthType").Value));
            if (queryElement.Count() > 0)
            {
                // If several entries match, the first in document order is used.
                result = CreateAccount(queryElement.First());
            }
            return result;
        }

        /// <summary>
        /// 指定したキャビネットに対するアカウント情報をキャッシュに保存する。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証モード名</param>
        /// <param name="i_account">アカウント情報</param>
        public void AddCache(string i_cabinetId, string i_connectorAddinTokenName, IDtAccount i_account)
        {
            try
            {
                XmlDocument doc = accuntDB.GetXmlDocument();
                XmlNode accountNode = searchAccount(doc, i_cabinetId, i_connectorAddinTokenName);
                if (accountNode != null)
                {
                    // The existing entry is removed before the new one is appended, so AddCache
                    // keeps at most one entry per cabinet ID and auth type. The updated entry
                    // moves to the end.
                    doc.DocumentElement.RemoveChild(accountNode);
                }
                doc.DocumentElement.AppendChild(createAccountElement(doc, i_cabinetId, i_connectorAddinTokenName, i_account));

                accuntDB.Save(doc);
            }
            catch (XmlException ex /*XMLファイルへの参照で失敗*/)
            {
                // 例外扱いとしない（破損が原因だから）
                CDtLoggerBasics.LogException(ex);
                // An XmlException here is logged and answered by resetting the store, and the new
                // account is not saved.
                RemoveAllCache();
                return;
            }
            return;
        }

        /// <summary>
        /// 指定したキャビネットに対するアカウント情報をキャッシュから削除する。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証モード名</param>
        public void RemoveCache(string i_cabinetId, string i_connectorAddinTokenName)
        {
            try
            {
                XmlDocument doc = accuntDB.GetXmlDocument();

                XmlNode accountNode = searchAccount(doc, i_cabinetId, i_connectorAddinTokenName);
                if (accountNode != null)
                {
                    // Save runs whether or not an entry was found, rewriting the file unchanged
                    // when nothing matched.
                    doc.DocumentElement.RemoveChild(accountNode);
                }
                accuntDB.Save(doc);
            }
            catch (XmlException ex /*XMLファイルへの参照で失敗*/)
            {
                // 例外扱いとしない（破損が原因だから）
                CDtLoggerBasics.LogException(ex);
                RemoveAllCache();
                return;
            }
            return;
        }

        /// <summary>
        /// キャッシュをすべて破壊する。
        /// </summary>
        /// <remarks>ｘmlデータが破損した際の回復を試みる。</remarks>
        public void RemoveAllCache()
        {
            try
            {
                // Deleting then recreating leaves a file holding only the template. Errors from
                // either step are logged and not rethrown.
                accuntDB.DeleteDB();
                accuntDB.CreateDB();
                CDtLoggerBasics.LogComment(2u, "Restored 'DB'");
            }
            catch (System.Exception ex)
            {
                CDtLoggerBasics.LogException(ex);
                CDtLoggerBasics.LogComment(2u, "Failed to restore DB");
            }
        }

        /// <summary>
        /// 指定したキャビネットに一致するアカウント情報要素を検索する。
        /// </summary>
        /// <remarks>キャビネットIDと認証形式名 が一致する要素を返す。</remarks>
        /// <param name="i_doc">参照するxmlDocument</param>
        /// <param name="i_cabinetId">条件とするキャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証形式名</param>
        /// <returns>アカウント情報要素</returns>
        protected XmlNode searchAccount(XmlDocument i_doc, string i_cabinetId, string i_connectorAddinTokenName)
        {
            string authtype = i_connectorAddinTokenName;

            // The ID is lowercased for ASCII A–Z only, mirroring the translate call in the XPath
            // template; for example, "Cab1" becomes 'cab1'. Both values are turned into XPath
            // literals so that quotes in them cannot break the query.
            string query = string.Format(CultureInfo.InvariantCulture, accountXPathTemplate, parseXPathString(new string(i_cabinetId.Select(c => (c >= 'A' && c <= 'Z') ? (char)(c + ('a' - 'A')) : c).ToArray())), parseXPathString(authtype));
            // SelectSingleNode returns the first match, or null when nothing matches.
            return i_doc.SelectSingleNode(query);
        }

        /// <summary>
        /// 文字列をXPath式として有効な文字列に変換する。
        /// </summary>
        /// <param name="input">入力文字列</param>
        /// <returns>XPath式として有効な文字列</returns>
        private static string parseXPathString(string input)
        {
            string result = "";
            // XPath 1.0 string literals cannot escape a quote, so text containing a single quote
            // is split at each one and rebuilt with concat, with "'" inserted between the pieces.
            // For example, O'Neil becomes concat('O',"'",'Neil').
            if (input.Contains("'"))
            {
                foreach (string st in input.Split('\''))
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        result += ",\"'\",";
                    }
                    result += "'" + st + "'";
                }
                result = "concat(" + result + ")";
            }
            else
            {
                // Text without a single quote is simply wrapped in single quotes, which stays
                // valid even if it contains double quotes.
                result = "'" + input + "'";
            }
            return result;
        }

        /// <summary>
        /// 接続情報要素(XElement)を元に、アカウント情報(IDtAccount)を作成する。
        /// </summary>
        /// <param name="element">アカウント情報要素</param>
        /// <returns>アカウント情報</returns>
        private static IDtAccount CreateAccount(XElement element)
        {
            // Attributes are read without null checks because getCacheForXML has already verified
            // that every Account element has all five.
            return new CDtCabinetAccount
            {
                CabinetId = element.Attribute("CabinetId").Value,
                UserName = element.Attribute("UserName").Value,
                Password = element.Attribute("Password").Value,
                Domain = element.Attribute("Domain").Value,
            };
        }

        /// <summary>
        /// アカウント情報を元に、アカウント情報要素(XmlElement)を作成する。
        /// </summary>
        /// <param name="doc">アカウント情報要素を作成するためのXmlDocument</param>
        /// <param name="cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証形式名</param>
        /// <param name="account">使用するアカウント情報</param>
        /// <returns>アカウント情報要素</returns>
        protected static XmlElement createAccountElement(XmlDocument doc, string cabinetId, string i_connectorAddinTokenName, IDtAccount account)
        {
            // Values are written as given. When called through the crypt adapter, user name,
            // password and domain arrive already encrypted.
            XmlElement elem = doc.CreateElement("Account");
            elem.SetAttribute("CabinetId", cabinetId);
            elem.SetAttribute("AuthType", i_connectorAddinTokenName);
            elem.SetAttribute("UserName", account.UserName);
            elem.SetAttribute("Password", account.Password);
            elem.SetAttribute("Domain", account.Domain);

            return elem;
        }

    }
}
