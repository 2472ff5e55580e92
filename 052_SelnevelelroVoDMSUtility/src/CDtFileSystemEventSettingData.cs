/*
 * Holds the event caching settings: cache time, queue threshold, wait time and filter rules. It
 * reads them from an XML settings file. A new instance starts with a 100 ms cache time, queue and
 * wait disabled, and no rules. LoadsFileSystemSetting or LoadsFileSystemSettingFromOriginalPath
 * finds a file and hands it to load, which parses the document and replaces every setting
 * together. Missing or out-of-range numbers fall back to defaults or to the disabled value, and
 * rules that cannot be parsed are skipped. Subclasses can read more values through
 * GetLibraryFixedData, which runs after the standard ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Class represents the FileSystemEventSetting. (アイテムリスト表示システムが動作するときにのみ使用）
    /// </summary>
    public class CDtFileSystemEventSettingData
    {
        #region ******************************* 定数 *******************************
        /// <summary>イベントキャッシュタイム DefaultValue</summary>
        public const int EVENT_CACHE_DEFAULT_TIME = 100;
       
        /// <summary>イベントキャッシュタイム MinValue</summary>
        private const int EVENT_CACHE_MINIMUM_TIME = 10;

        /// <summary>イベントキャッシュタイム MaxValue</summary>
        protected const int EVENT_CACHE_MAX_TIME = 1000000;

        /// <summary>イベントキュー DefaultValue</summary>
        public const int EVENT_QUEUE_DEFAULT_SIZE = 10;

        /// <summary>イベントキュー MinValue</summary>
        private const int EVENT_QUEUE_MINIMUM_SIZE = 1;

        /// <summary>イベントキュー MaxValue</summary>
        private const int EVENT_QUEUE_MAX_SIZE = 1000;

        /// <summary>イベントキュー 使用しない</summary>
        public const int EVENT_QUEUE_SIZE_NO_USE = 0;

        /// <summary>通知イベントウェイト DefaultValue</summary>
        public const int EVENT_WAIT_DEFAULT_TIME = 1000;
        
        /// <summary>通知イベントウェイト MinValue</summary>
        private const int EVENT_WAIT_MINIMUM_TIME = 100;

        /// <summary>通知イベントウェイト MaxValue</summary>
        private const int EVENT_WAIT_MAX_TIME = 1000000;

        /// <summary>通知イベントウェイト 使用しない</summary>
        public const int EVENT_WAIT_TIME_NO_USE = 0;
        #endregion ******************************* 定数 *******************************

        #region ******************************* フィールド *******************************
        /// <summary>iWDMのアイテム表示機能で使用する設定ファイルの名前</summary>
        private const string FILE_SYSTEM_SETTING_FILE = "FileSystemEventSetting.xml";

        /// <summary>キャッシュタイムのXmlノード名</summary>
        private const string CACHE_TIME_NODE = "Setting/EventCacheTime";

        /// <summary>キューのXmlノード名</summary>
        private const string EVENT_QUEUE_SIZE_NODE = "Setting/EventQueueSize";

        /// <summary>ウェイトのXmlノード名</summary>
        private const string EVENT_WAIT_TIME_NODE = "Setting/EventWaitTime";

        /// <summary>変換ルールのXmlノード名</summary>
        private const string FILTER_RULE_NODE = "Setting/FilterRules/Filter";
        #region ******* フィルタールールのXmlノード名 ********

        /// <summary>通知の抑制設定のXmlノード名</summary>
        private const string FILTERRULE_FILTER_ACTION = "FilterAction";
        /// <summary>抑制設定対象ファイルとフォルダの属性情報のXmlノード名</summary>
        private const string FILTERRULE_TARGET_ATTRIBUTE = "TargetAttribute";
        /// <summary>抑制設定対象ファイルとフォルダの名前のXmlノード名</summary>
        private const string FILTERRULE_TARGET_NAME = "TargetName";
        /// <summary>抑制設定対象ファイルとフォルダの旧名前のXmlノード名</summary>
        private const string FILTERRULE_TARGET_OLDNAME = "TargetOldName";
        /// <summary>抑制設定対象ファイルとフォルダの種別のXmlノード名</summary>
        private const string FILTERRULE_TARGET_ITEMTYPE = "TargetItemType";
        /// <summary>抑制設定対象の変更操作情報のXmlノード名</summary>
        private const string FILTERRULE_TARGET_CHANGETYPE = "TargetChangeType";
        /// <summary>同時設定するときの2回目の操作情報のXmlノード名</summary>
        private const string FILTERRULE_MERGED_CHANGETYPE = "MergedChangeType";
        /// <summary>通知出力の対象となるファイルシステムの変更操作情報のXmlノード名</summary>
        private const string FILTERRULE_NOTIFY_CHANGETYPE = "NotifyChangeType";
        #endregion ******* フィルタールールのXmlノード名 ********
        #endregion ******************************* フィールド *******************************

        #region ******************************* プロパティ *******************************
        /// <summary>
        /// イベントのキャッシュ時間
        /// </summary>
        public int EventCacheTime
        {
            get { return this.m_eventCacheTime; }
            // The setter stores any value without the range check that load applies;
            // CDtFileSystemManager compares this value against elapsed milliseconds.
            set { this.m_eventCacheTime = value; }
        }

        /// <summary>
        /// 通知イベントフィルタールールリスト
        /// </summary>
        public IList<CDtFileSystemEventFilterRule> FilterRules
        {
            // Returns the live list. load swaps in a new list rather than refilling this one, so
            // holders of an earlier reference keep the old rules.
            get { return this.m_filterRules; }
        }

        /// <summary>
        /// 通知イベントのキュー数
        /// </summary>
        public int EventQueueSize
        {
            // 0 means the queue threshold is off. Otherwise CDtFileSystemManager collapses its
            // result once at least this many caches time out together.
            get { return this.m_eventQueueSize; }
        }

        /// <summary>
        /// 通知イベントのウェイト
        /// </summary>
        public int EventWaitTime
        {
            // 0 means no waiting. Otherwise CDtFileSystemManager sleeps this many milliseconds per
            // round while the cache stays at or over the queue threshold.
            get { return this.m_eventWaitTime; }
        }
        #endregion ******************************* プロパティ *******************************

        #region ******************************* メンバ変数 *******************************
        /// <summary>
        /// イベントのキャッシュ時間
        /// </summary>
        private int m_eventCacheTime;

        /// <summary>
        /// 通知イベントフィルタールールリスト
        /// </summary>
        private IList<CDtFileSystemEventFilterRule> m_filterRules;

        /// <summary>
        /// 通知イベントのキュー数
        /// </summary>
        private int m_eventQueueSize;

        /// <summary>
        /// 通知イベントのウェイト
        /// </summary>
        private int m_eventWaitTime;
        #endregion ******************************* メンバ変数 ******************************* 

        #region ******************************* ロガー *******************************
        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.FSE");
        #endregion ******************************* ロガー *******************************

        #region ******************************* コンストラクタ *******************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileSystemEventSettingData()
        {
            this.m_filterRules = new List<CDtFileSystemEventFilterRule>();
            this.m_eventCacheTime = EVENT_CACHE_DEFAULT_TIME;
            // Queue and wait start disabled. The defaults of 10 and 1000 apply only when load
            // finds the element present but invalid.
            this.m_eventQueueSize = EVENT_QUEUE_SIZE_NO_USE;
            this.m_eventWaitTime = EVENT_WAIT_TIME_NO_USE;
        } 
        #endregion ******************************* コンストラクタ *******************************

        #region ******************************* パブリック メソッド *******************************

        /// <summary>
        ///  ファイルシステムイベント設定を読みます。
        /// </summary>
        /// <description>
        /// イベント設定は次の順番で取得する。
        /// 　1)プラグインの共通アプリケーション ディレクトリ
        ///　2)DMSの共通アプリケーション ディレクトリ
        /// </description>
        /// <param name="i_pluginIdentifier">プラグインの識別子</param>
        /// <returns>処理の結果((ディレクトリにファイルがないことを想定するので、見つからない時はFalseを返す))</returns>
        public bool LoadsFileSystemSetting(string i_pluginIdentifier)
        {
            string targetPath;

            // If no folder path comes back, the path stays null or empty and File.Exists reports
            // false, so the search falls through to the DMS folder.
            string commonAppPath = CIwAppEnvironment.GetCommonAppDataPath(i_pluginIdentifier, LocaleType.Neutral);
            if (!string.IsNullOrEmpty(commonAppPath))
            {
                commonAppPath += Path.DirectorySeparatorChar + FILE_SYSTEM_SETTING_FILE;
            }
            if (File.Exists(commonAppPath))
            {
                targetPath = commonAppPath;
            }
            else
            {
                // The shared DMS folder is the fallback. When neither file exists, false is
                // returned and the current settings stay as they were.
                string userAppDataPath = CIwAppEnvironment.GetCommonAppDataPath("DMS", LocaleType.Neutral);
                if (!string.IsNullOrEmpty(userAppDataPath))
                {
                    userAppDataPath += Path.DirectorySeparatorChar + FILE_SYSTEM_SETTING_FILE;
                }
                if (File.Exists(userAppDataPath))
                {
                    targetPath = userAppDataPath;
                }
                else
                {
                    s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. File not exists. {0}", userAppDataPath);
                    return false;
                }
            }

            // load can still return false for an unreadable or malformed file, again leaving the
            // settings unchanged.
            bool ret = this.load(targetPath);

            return ret;
        }

        /// <summary>
        ///  設定から全ファイルシステムイベント設定を読みます。
        /// </summary>
        /// <param name="i_settingFilePath">オリジナルファイナルイベント設定ファイルのパス</param>
        /// <returns>処理の結果((ディレクトリにファイルがないことを想定するので、見つからない時はFalseを返す))</returns>
        /// <acceptance_criteria>
        /// ファイルシステムイベント設定のxmlファイルの渡された設定値は読み込む。
        /// 値が設定されない場合はすべてDefaultを取得する。
        /// ファイルシステムイベント設定のxmlファイルが存在しない場合は、すべてDefalut値を取得する。
        /// ファイルシステムイベント設定のxmlファイルのフォーマットが間違っていればDefaultを返す。
        /// ファイルシステムイベント設定のxmlファイルのMinValue，MaxValueを超えた場合も、すべてDefault値を取得する。
        /// </acceptance_criteria>
        public bool LoadsFileSystemSettingFromOriginalPath(string i_settingFilePath)
        {
            // A null or empty path, or a path to a missing file, returns false without touching
            // the current settings.
            if (string.IsNullOrEmpty(i_settingFilePath))
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. File not exists.");
                return false;
            }

            string targetPath;
            if (File.Exists(i_settingFilePath))
            {
                targetPath = i_settingFilePath;
            }
            else
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. File not exists. {0}", i_settingFilePath);
                return false;
            }

            bool ret = this.load(targetPath);

            return ret;
        }

        /// <summary>
        /// DMSが使用している共通データの情報を取得します。
        /// </summary>
        /// <param name="i_xdoc">ファイルシステムイベント設定から取得</param>
        protected virtual void GetLibraryFixedData(IXPathNavigable i_xdoc)
        {
        }

        /// <summary>
        /// 設定値を出力します。
        /// <para>FileSystemEventSettingData: {キャッシュタイム+スペース+[filterrule]0+[filterrule1]1_..._+[filterruleN]N}</para>
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Only the cache time and the rules are printed, with each rule followed by a comma;
            // queue size and wait time are not included.
            builder.AppendFormat(CultureInfo.CurrentCulture, "EventCacheTime={0}", this.EventCacheTime);

            try
            {
                for (int i = 0; i < this.FilterRules.Count; ++i)
                {
                    builder.AppendFormat(CultureInfo.CurrentCulture, "FilterRules[{0}]={1},", i, this.FilterRules[i].ToString());
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                builder.Append(ex.Message);
            }

            return builder.ToString();
        }
        #endregion ******************************* パブリック メソッド *******************************

        #region ******************************* プライベート メソッド *******************************
        /// <summary>
        /// ユーザーの可能な定義及びXmlファイルの設定を取得します。
        /// </summary>
        /// 
        /// <param name="i_settingFilePath">ユーザー設定のファイルパス</param>
        /// <returns>失敗する場合、FALSEを返す。成功の場合、TRUEを返す。</returns>
        private bool load(string i_settingFilePath)
        {
            string targetPath = i_settingFilePath;

            XmlDocument xdoc = null;
            try
            {
                xdoc = new XmlDocument();
                // Each failure caught below is logged and returns false before any field changes,
                // so a bad file keeps the previous settings.
                xdoc.Load(targetPath);
            }
            catch (System.Xml.XmlException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (System.IO.IOException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (System.Security.SecurityException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }

            // Each value is validated on its own, so one broken element does not reset the others.
            this.m_eventCacheTime = getCacheTime(xdoc);
            // For queue size, a missing element disables the threshold. A value that is not a
            // number, or lies outside 1 to 1000, gives the default 10. Example: 0 in the file is
            // below the minimum of 1, so it becomes 10, not disabled.
            this.m_eventQueueSize = getEventSettingData(xdoc, EVENT_QUEUE_SIZE_NO_USE, EVENT_QUEUE_DEFAULT_SIZE, EVENT_QUEUE_MAX_SIZE, EVENT_QUEUE_MINIMUM_SIZE, EVENT_QUEUE_SIZE_NODE);
            // Wait time follows the same scheme with range 100 to 1000000 and default 1000. A 50
            // in the file becomes 1000, and an absent element turns waiting off.
            this.m_eventWaitTime = getEventSettingData(xdoc, EVENT_WAIT_TIME_NO_USE, EVENT_WAIT_DEFAULT_TIME, EVENT_WAIT_MAX_TIME, EVENT_WAIT_MINIMUM_TIME, EVENT_WAIT_TIME_NODE);
            // The rule list is replaced, not merged, so rules from an earlier load are dropped. A
            // CDtFileSystemEventFilter built from the old FilterRules keeps the old list, so load
            // before constructing CDtFileSystemManager.
            this.m_filterRules = getFilterRules(xdoc);
            // Runs after all standard values are set, so an override can read or adjust them.
            this.GetLibraryFixedData(xdoc);

            s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "GetFileSystemSetting result={0}", this.ToString());

            return true;
        }

        /// <summary>
        /// キャッシュタイムを取得します。
        /// </summary>
        /// <param name="i_xdoc">キャッシュタイムのノードが含まれたXML</param>
        /// <returns>キャッシュタイムを返します。キャッシュタイムが取得できなかったとき、キャッシュタイムデフォルト値を返します。</returns>
        private static int getCacheTime(XmlDocument i_xdoc)
        {
            // The XPath is relative to the document node, so the root element must be Setting for
            // any value to be found.
            XmlNode cacheNode = i_xdoc.SelectSingleNode(CACHE_TIME_NODE);
            if (cacheNode == null)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. EventCacheTime' format is broken");
                // Unlike queue size and wait time, a missing cache time falls back to the 100 ms
                // default; caching has no disabled value.
                return EVENT_CACHE_DEFAULT_TIME;
            }

            int cacheTime = EVENT_CACHE_DEFAULT_TIME;

            // A value that is not an integer, or is too large for int, yields the default.
            if (int.TryParse(cacheNode.InnerText, out cacheTime) == false)
            {
                cacheTime = EVENT_CACHE_DEFAULT_TIME;
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. EventCacheTime is not supported format");
            }
            else if (cacheTime < EVENT_CACHE_MINIMUM_TIME)
            {
                // Values from 10 to 1000000 inclusive are kept; anything outside that range is
                // replaced by the default, not clamped. Example: 5 becomes 100, and 2000000 also
                // becomes 100.
                cacheTime = EVENT_CACHE_DEFAULT_TIME;
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "EventCacheTime is less than the minimum time. Minumum time = {0}", EVENT_CACHE_MINIMUM_TIME);
            }
            else if (EVENT_CACHE_MAX_TIME < cacheTime)
            {
                cacheTime = EVENT_CACHE_DEFAULT_TIME;
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "EventCacheTime is more than the max time. Max time = {0}", EVENT_CACHE_MAX_TIME);
            }

            return cacheTime;
        }

        /// <summary>
        /// キュー数、ウエイトを取得します。
        /// </summary>
        /// <param name="i_xdoc">通知イベントのキュー数のノードが含まれたXML</param>
        /// <param name="i_noUse">使用しない場合の設定値</param>
        /// <param name="i_default">Defaultの設定値</param>
        /// <param name="i_max">Maxの設定値</param>
        /// <param name="i_min">Minの設定値</param>
        /// <param name="i_nodeName">対象のノードを特定するキー</param>
        /// <returns>設定値を返します。ノードがないとき使用しない場合の設定値、値が不正なときデフォルト値を返します。</returns>
        private static int getEventSettingData(XmlDocument i_xdoc, int i_noUse, int i_default, int i_max, int i_min, string i_nodeName)
        {
            XmlNode routeNode = i_xdoc.SelectSingleNode(i_nodeName);
            if (routeNode == null)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. Format is broken. NodeName={0}", i_nodeName);
                // An absent element returns the disabled value; this is the only way a setting is
                // switched off.
                return i_noUse;
            }

            int routeData = i_default;

            if (int.TryParse(routeNode.InnerText, out routeData) == false)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Xml load failed. {0} is not supported format. Default value = {1}", i_nodeName, i_default);
                routeData = i_default;
            }
            else if (routeData < i_min)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "{0} is less than the minimum value. Minumum value = {1}. User Setting value = {2}", i_nodeName, i_min, routeData);
                // Out-of-range values are replaced by the default rather than clamped to the
                // nearest bound.
                routeData = i_default;
            }
            else if (i_max < routeData)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "{0} is more than the max value. Max value = {1}. User Setting value = {2}", i_nodeName, i_max, routeData);
                routeData = i_default;
            }

            return routeData;
        }

        /// <summary>
        /// 通知イベントフィルタールールリストを取得する。
        /// </summary>
        /// <param name="i_xmlDoc">通知イベントフィルタールールリストのノードが含まれたXML</param>
        /// <returns>通知イベントフィルタールールリストを返します。取得できなかったルールは含まれません。</returns>
        private static IList<CDtFileSystemEventFilterRule> getFilterRules(XmlDocument i_xmlDoc)
        {
            IList<CDtFileSystemEventFilterRule> filterRules = new List<CDtFileSystemEventFilterRule>();

            // Each Filter element under Setting/FilterRules becomes at most one rule. Document
            // order is kept, and it is the order in which the filter applies the rules.
            XmlNodeList nodeList = i_xmlDoc.SelectNodes(FILTER_RULE_NODE);

            foreach (XmlNode ruleNode in nodeList)
            {
                // The rule starts as None so a Filter element without a FilterAction element can
                // be detected below.
                CDtFileSystemEventFilterRule rule = new CDtFileSystemEventFilterRule(DtFilterAction.None);
                try
                {
                    // Child elements are matched by exact, case-sensitive name. A repeated element
                    // overwrites the earlier value, and anything else, including comment nodes, is
                    // logged and ignored.
                    foreach (XmlNode node in ruleNode.ChildNodes)
                    {
                        string text = node.InnerText;
                        switch (node.Name)
                        {
                            case FILTERRULE_FILTER_ACTION:
                                // Enum.Parse here is case-sensitive and also accepts a number or
                                // comma-separated names, so flag values such as a change type can
                                // be written as "Created, Deleted".
                                rule.FilterAction = (DtFilterAction)Enum.Parse(typeof(DtFilterAction), text);
                                break;
                            case FILTERRULE_TARGET_ATTRIBUTE:
                                rule.TargetAttribute = (FileAttributes)Enum.Parse(typeof(FileAttributes), text);
                                break;
                            case FILTERRULE_TARGET_NAME:
                                rule.TargetName = text;
                                break;
                            case FILTERRULE_TARGET_OLDNAME:
                                rule.TargetOldName = text;
                                break;
                            case FILTERRULE_TARGET_ITEMTYPE:
                                rule.TargetItemType = (DtItemTypeFilter)Enum.Parse(typeof(DtItemTypeFilter), text);
                                break;
                            case FILTERRULE_TARGET_CHANGETYPE:
                                rule.TargetChangeType = (WatcherChangeTypes)Enum.Parse(typeof(WatcherChangeTypes), text);
                                break;
                            case FILTERRULE_MERGED_CHANGETYPE:
                                rule.MergedChangeType = (WatcherChangeTypes)Enum.Parse(typeof(WatcherChangeTypes), text);
                                break;
                            case FILTERRULE_NOTIFY_CHANGETYPE:
                                rule.NotifyChangeType = (WatcherChangeTypes)Enum.Parse(typeof(WatcherChangeTypes), text);
                                break;
                            default:
                                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Not supported format. NodeName={0},InnerText={1}", node.Name, text);
                                break;
                        }
                    }
                }
                catch (ArgumentNullException ex)
                {
                    s_logger.LogErrorException(ex);
                    // A bad value in any child drops the whole rule, not just that field; the
                    // remaining Filter elements are still read.
                    continue;
                }
                catch (ArgumentException ex)
                {
                    s_logger.LogErrorException(ex);
                    continue;
                }
                catch (OverflowException ex)
                {
                    s_logger.LogErrorException(ex);
                    continue;
                }

                if (rule.FilterAction == DtFilterAction.None)
                {
                    // 抑止動作(FilterAction)が入っていないのはルールとして成立しないので追加しない
                    s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Filter rule not contains FilterAction. FilterRule={0}", rule.ToString());
                    continue;
                }
                filterRules.Add(rule);
            }// foreach

            // An absent FilterRules section gives an empty list, so filtering then applies only
            // the built-in rules.
            return filterRules;
        } 
        #endregion ******************************* プライベート メソッド *******************************
    }
}
