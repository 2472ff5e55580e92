/*
 * Carries back only the result code of a crawl-state change. SetCrawlState copies the code from
 * the handler's CDtExtendedInfo. A null input leaves the default 0, while the provider's error
 * path sets 1 to 7 depending on the exception type.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    /// <summary>
    /// 検索対象・除外パス情報取得用構造体
    /// </summary>
    [Serializable]
    public class CDtIpcCrawlSettingInfoResult
    {
        /// <summary>
        /// 検索対象・除外パス情報設定
        /// </summary>
        /// <param name="ext">拡張情報</param>
        /// <returns></returns>
        internal static CDtIpcCrawlSettingInfoResult SetCrawlState(CDtExtendedInfo ext)
        {
            CDtIpcCrawlSettingInfoResult ret = new CDtIpcCrawlSettingInfoResult();

            // A null handler result still yields a result object, not null.
            if (ext == null)
            {
                return ret;
            }
            ret.ResultCode = ext.ResultCode;

            return ret;
        }

        /// <summary>エラーコード</summary>
        public int ResultCode
        {
            get;
            set;
        }


        /// <summary>
        /// ToString出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The bracket holds ResultCode, whatever the label says.
            sb.Append("CrawlTargetList=[").Append(this.ResultCode).Append("]");

            return sb.ToString();
        }
    }
}
