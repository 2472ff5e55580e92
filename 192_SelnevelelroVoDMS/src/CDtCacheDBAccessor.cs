/*
 * Keeps a short-lived cache of cabinet accounts in its own file, reusing the account-store logic
 * it inherits, with an XML root of AccountCache holding a LastAccess UTC timestamp and an Accounts
 * list. AddCache stamps LastAccess with the current time and replaces any entry for the same
 * cabinet and auth type. GetCache reads that stamp and returns nothing once it is over one hour
 * old, lies in the future, or is earlier than the operating system's last start. A missing
 * element, an unparsable stamp or a malformed entry counts as damage: the whole file is deleted
 * and recreated from the template instead of raising an error. Because the class lists IDtDBAccess
 * again, interface calls reach these methods rather than the base versions they hide.
 */
using Selnevel.iW.Common.Library.Data;
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Selnevel.elroVo.DMS.Exception;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS
{

    /// <summary>
    /// 接続情報キャッシュ用のDBアクセスを扱う。
    /// </summary>
    internal class CDtCacheDBAccessor : CDtDBAccessor, IDtDBAccess
    {
        /// <summary>
        /// 接続情報キャッシュDBファイルの保存パス
        /// </summary>
        private static string CacheDBFilePath;

        /// <summary>
        /// キャッシュの有効時間（時間）
        /// </summary>
        private const double CACHE_LIFE_TIME = 1d;

        /// <summary>
        /// [static-constructor]
        /// スレッドセーフを保証する。
        /// </summary>
        static CDtCacheDBAccessor()
        {
            // 接続情報キャッシュDBファイルの保存パスを決める。
            CacheDBFilePath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + Path.DirectorySeparatorChar + "CacheDBFile.dat";
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtCacheDBAccessor()
        {
            // The template starts with LastAccess set to DateTime.MinValue. GetCache recognises
            // that value as a never-written cache and does not wipe it on expiry.
            XmlDocument xml = new XmlDocument();
            XmlDeclaration declaration = xml.CreateXmlDeclaration("1.0", "utf-8", "yes");
            xml.AppendChild(declaration);

            XmlNode accountCacheNode = xml.AppendChild(xml.CreateElement("AccountCache"));

            XmlNode lastAccessNode = accountCacheNode.AppendChild(xml.CreateElement("LastAccess"));
            lastAccessNode.InnerText = DateTime.MinValue.ToString(CultureInfo.InvariantCulture);
            accountCacheNode.AppendChild(xml.CreateElement("Accounts"));

            // Replaces the store the base constructor built for the connection-info file. Every
            // inherited helper, including RemoveAllCache, then works on the cache file and
            // recreates it from this template.
            accuntDB = new CDtFileDB(CacheDBFilePath, xml);

            //アカウント一致確認用のXPathテンプレート
            accountXPathTemplate = "/AccountCache/Accounts/Account[translate(@CabinetId, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')={0} and @AuthType={1}]";
        }

        /// <summary>
        /// 指定したキャビネットに対するアカウント情報をキャッシュに保存する。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証モード名</param>
        /// <param name="i_account">アカウント情報</param>
        public void AddCache(string i_cabinetId, string i_connectorAddinTokenName, IDtAccount i_account)
        {
            // LastAccess is refreshed only here, so the one-hour lifetime is counted from the most
            // recent write, not the most recent read.
            XmlDocument doc = accuntDB.GetXmlDocument();
            XmlNode lastAccessNode = doc.SelectSingleNode("/AccountCache/LastAccess");
            if (lastAccessNode == null)
            {
                CDtLoggerBasics.LogComment(2u, "LastAccess-tag is not found.");

                // 例外扱いとしない（破損が原因だから）
                RemoveAllCache();
                return;
            }
            // Written in UTC with the invariant culture so that GetCache can parse it back the
            // same way under any locale.
            lastAccessNode.InnerText = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

            XmlNode accountsNode = doc.SelectSingleNode("/AccountCache/Accounts");
            if (accountsNode == null)
            {
                CDtLoggerBasics.LogComment(2u, "Accounts-tag is not found.");

                // 例外扱いとしない（破損が原因だから）
                RemoveAllCache();
                return;
            }

            // Removing before appending keeps at most one entry per cabinet ID (ASCII
            // case-insensitive) and auth type. The rewritten entry moves to the end of the list.
            XmlNode accountNode = searchAccount(doc, i_cabinetId, i_connectorAddinTokenName);
            if (accountNode != null)
            {
                accountsNode.RemoveChild(accountNode);
            }
            accountsNode.AppendChild(createAccountElement(doc, i_cabinetId, i_connectorAddinTokenName, i_account));

            // Save rewrites the whole file, so the new LastAccess and the new account are
            // persisted together.
            accuntDB.Save(doc);
            return;
        }

        /// <summary>
        /// 指定したキャビネットに対するアカウント情報をキャッシュから取得する。
        /// </summary>
        /// <param name="i_cabinetId">参照するキャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証モード名</param>
        /// <returns>指定したキャビネットのアカウント情報</returns>
        public IDtAccount GetCache(string i_cabinetId, string i_connectorAddinTokenName)
        {
            if (accuntDB == null /*接続情報キャッシュDBを用意できなかった*/)
            {
                // 例外扱いとしない（破損が原因だから）
                return null;
            }

            XDocument doc = accuntDB.GetXDocument();
            XElement accountCacheElement = doc.Element("AccountCache");
            // Each level is checked so that a missing root element takes the same corruption path
            // as a missing LastAccess element.
            XElement lastAccessElement = accountCacheElement != null ? accountCacheElement.Element("LastAccess") : (XElement)null;

            if (lastAccessElement == null /*キャッシュ用xmlを破損していると判定*/)
            {
                CDtLoggerBasics.LogComment(2u, "LastAccess element is not found.");

                // 例外扱いとしない（破損が原因だから）
                RemoveAllCache();
                return null;
            }

            string lastAccess = lastAccessElement.Value;
            DateTime lastAccessTime = new DateTime();
            // AssumeUniversal plus AdjustToUniversal reads the stored text as UTC and yields a UTC
            // value, matching the DateTime.UtcNow comparisons in isUsableCache.
            if (DateTime.TryParse(lastAccess, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out lastAccessTime) == false /*キャッシュ用xmlを破損していると判定*/)
            {
                CDtLoggerBasics.LogComment(2u, "LastAccess parse failed. lastAccess=[{0}]", lastAccess);

                // 例外扱いとしない（破損が原因だから）
                RemoveAllCache();
                return null;
            }

            // キャッシュの使用可の判定。
            if (isUsableCache(lastAccessTime) == false /*キャッシュ未使用*/)
            {
                // 初期値はキャッシュしないのでDateTime.MinValueだと破壊してない
                if (lastAccessTime != DateTime.MinValue)
                {
                    // A stale stamp from a real write means every entry is out of date, so the
                    // whole file is reset. The MinValue template stamp leaves the file untouched.
                    RemoveAllCache();
                }
                return null;
            }

            IDtAccount resultAccount = null;
            try
            {
                // getCacheForXML throws when any Account element lacks a required attribute, and
                // that is treated as damage that resets the file.
                resultAccount = getCacheForXML(doc, i_cabinetId, i_connectorAddinTokenName);
            }
            catch (CDtPasswordDBException ex)
            {
                CDtLoggerBasics.LogException(ex);

                // 例外扱いとしない（破損が原因だから）
                RemoveAllCache();
                return null;
            }
            return resultAccount;
        }

        /// <summary>
        /// キャッシュが利用できるかどうかを判定する。
        /// </summary>
        /// <param name="i_lastAccess">最終アクセス日時</param>
        /// <returns>true：利用可　false：利用不可</returns>
        private static bool isUsableCache(DateTime i_lastAccess)
        {
            // The cache has expired once now is past LastAccess plus one hour. For example, a
            // stamp of 10:00 UTC is rejected at 11:01 UTC and accepted at 10:59.
            if (DateTime.UtcNow.CompareTo(i_lastAccess.AddHours(CACHE_LIFE_TIME)) > 0)
            {
                CDtLoggerBasics.LogComment(2u, "ConnectionInfo-Cache is timeout.");
                return false;
            }

            // A stamp later than the current time cannot have come from this clock, so it is
            // rejected too.
            if (i_lastAccess.CompareTo(DateTime.UtcNow) > 0)
            {
                CDtLoggerBasics.LogComment(2u, "Invalid LastAccessTime.");
                return false;
            }
            // Environment.TickCount counts milliseconds since system start and turns negative
            // after passing int.MaxValue, which takes about 24.9 days.
            int tickCount = Environment.TickCount;

            double microSec = 0;
            if (tickCount > 0)
            {
                microSec = tickCount;
            }
            else
            {
                // A non-positive count is taken as having wrapped, so it is added to two
                // int.MaxValue spans. For example, -1 gives 2147483647 + 2147483646 = 4294967293
                // ms.
                microSec = (double)int.MaxValue + (int.MaxValue + tickCount);
            }

            // Subtracting the uptime from the current time estimates when the system started.
            DateTime boottime = DateTime.UtcNow.AddMilliseconds(-microSec);

            // 次は再起動後のキャッシュ判定
            // 最終起動日時　＜　OS起動日時
            if (!(boottime.CompareTo(i_lastAccess) < 0))
            {
                // 再起動してるからキャッシュごと消す。
                CDtLoggerBasics.LogComment(2u, "OS restarted.");
                // A stamp at or before the estimated start time was written before the last
                // restart, so the cache is refused.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 指定したキャビネットに対するアカウント情報をキャッシュから削除する。
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_connectorAddinTokenName">認証モード名</param>
        /// <remarks>一致するアカウント情報がない場合、削除を行わない。</remarks>
        public void RemoveCache(string i_cabinetId, string i_connectorAddinTokenName)
        {
            // Unlike AddCache, this neither checks nor updates LastAccess, so removing an entry
            // leaves the cache's age unchanged.
            XmlDocument doc = accuntDB.GetXmlDocument();
            XmlNode accountsNode = doc.SelectSingleNode("/AccountCache/Accounts");
            if (accountsNode == null)
            {
                CDtLoggerBasics.LogComment(2u, "Accounts-tag is not found.");

                // 例外扱いとしない（破損が原因だから）
                RemoveAllCache();
                return;
            }
            XmlNode accountNode = searchAccount(doc, i_cabinetId, i_connectorAddinTokenName);
            if (accountNode != null)
            {
                accountsNode.RemoveChild(accountNode);
            }
            // The file is saved even when no entry matched.
            accuntDB.Save(doc);

            return;
        }
    }
}
