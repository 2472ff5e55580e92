/*
 * Carries a crawl-setting request from a client to the server: a library path plus target and
 * excluded path lists. Because it is serializable, remoting sends a copy, so changes made on the
 * server side do not reach the caller. The lists are internal properties, reached from outside the
 * assembly through the Set and Get methods.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    /// <summary>
    /// 検索対象・除外パス情報取得用構造体
    /// </summary>
    [Serializable]
    public class CDtIpcCrawlSettingInfoArgument
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public CDtIpcCrawlSettingInfoArgument()
        {
        }

        /// <summary>キャビネットパス</summary>
        public string LibraryPath
        {
            get;
            set;
        }

        /// <summary>検索対象パス</summary>
        internal string[] CrawlTargetList { get; set; }

        /// <summary>除外パス</summary>
        internal string[] NonCrawlTargetList { get; set; }

        /// <summary>
        /// 検索対象パス設定
        /// </summary>
        public void SetCrawlTargetList(string[] i_list)
        {
            // Stores the array reference as given, without copying it.
            this.CrawlTargetList = i_list;
        }

        /// <summary>
        /// 検索対象パス取得
        /// </summary>
        public string[] GetCrawlTargetList()
        {
            return this.CrawlTargetList;
        }

        /// <summary>
        /// 除外パス設定
        /// </summary>
        public void SetNonCrawlTargetList(string[] i_list)
        {
            this.NonCrawlTargetList = i_list;
        }

        /// <summary>
        /// 除外パス取得
        /// </summary>
        public string[] GetNonCrawlTargetList()
        {
            return this.NonCrawlTargetList;
        }

        /// <summary>
        /// ToString出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The arrays are appended as objects, so they print as their type name, such as
            // System.String[], and not as their paths.
            StringBuilder sb = new StringBuilder();
            sb.Append("LibraryPath=[").Append(this.LibraryPath).Append("]");
            sb.Append("CrawlTargetList=[").Append(this.CrawlTargetList).Append("]");
            sb.Append("NonCrawlTargetList=[").Append(this.NonCrawlTargetList).Append("]");
            return sb.ToString();
        }
    }
}
