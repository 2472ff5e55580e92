/*
 * Reads EventCacheMaxTime from the management settings XML and checks it against the current
 * EventCacheTime as a lower bound and 1000000 as an upper bound. It then replaces EventCacheTime
 * with a random whole-second value between the two bounds. Any missing, unparsable or out-of-range
 * value falls back to the current EventCacheTime. In that case the result stays at that time,
 * rounded down to whole seconds.
 */
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;

using CIW = Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    /// <summary>
    /// SMB用のイベント設定値保持クラス
    /// </summary>
    public class CDtSMBEventSettingData : CDtFileSystemEventSettingData
    {
        private static CIW.Log.CIwLogger s_logger = CIW.Log.CIwLogManager.GetLogger("DMS.FSE");

        /// <summary>
        /// イベントキャッシュ最大値のノード名
        /// </summary>
        private const string CACHE_MAX_TIME_NODE = "Setting/EventCacheMaxTime";

        public CDtSMBEventSettingData()
        {
        }

        /// <summary>
        /// 管理設定ファイルから、ライブラリに固定要素のデータを読み込む。
        /// </summary>
        /// <param name="i_xdoc">管理設定ファイル</param>
        protected override void GetLibraryFixedData(IXPathNavigable i_xdoc)
        {
            // XMLから値の読み取り
            XmlNode nodeCacheMaxTime = (i_xdoc as XmlDocument).SelectSingleNode(CACHE_MAX_TIME_NODE);
            // Starts at the current time, so every failure path gives max equal to min.
            int cacheMaxTime = this.EventCacheTime;

            if (null == nodeCacheMaxTime)
            {
                s_logger.LogComment(LogLevel.Trace,
                    "Xml load failed. EventCacheMaxTime\' format is broken");
            }
            else if (!int.TryParse(nodeCacheMaxTime.InnerText, out cacheMaxTime))
            {
                // int.TryParse sets the out value to 0 on failure, so the fallback has to be
                // restored here.
                cacheMaxTime = this.EventCacheTime;
                s_logger.LogComment(LogLevel.Trace,
                    "Xml load failed. EventCacheMaxTime is not supported format");
            }
            else if (cacheMaxTime < this.EventCacheTime)
            {
                s_logger.LogComment(LogLevel.Trace,
                    "EventCacheMaxTime is less than the minimum time. Minumum time = {0}", this.EventCacheTime);
                cacheMaxTime = this.EventCacheTime;
            }
            else if (cacheMaxTime > 1000000)
            {
                s_logger.LogComment(LogLevel.Trace,
                    "EventCacheMaxTime is more than the max time. Max time = {0}", 1000000);
                // A value above the limit falls back to the minimum rather than being capped at
                // 1000000.
                cacheMaxTime = this.EventCacheTime;
            }

            // 秒単位へ変換
            int min = this.EventCacheTime / 1000;
            // Integer division truncates, so 5500 ms becomes 5 s. Next excludes its upper bound,
            // which is why max + 1 is passed. For example, 5000 and 30000 give a random 5 to 30
            // seconds, which becomes 5000 to 30000 ms.
            int max = cacheMaxTime / 1000;

            // random
            int newCacheTime = new System.Random().Next(min, max + 1) * 1000;

            s_logger.LogComment(LogLevel.Trace,
                "EventCacheTime changed. {0} to {1}", this.EventCacheTime, newCacheTime);

            // Overwrites the value that serves as the minimum, so a later call would use the
            // randomised time as its new lower bound.
            this.EventCacheTime = newCacheTime;
        }
    }
}
