/*
 * Reads DeviceConfig.xml from the TaskTray common app-data folder and returns the device names
 * listed under CompactDeviceRules/IncludeNames. GetCompactDeviceNames first calls
 * loadCompactDeviceConfig, which fills the static s_includeNames cache, and then returns that
 * cache. parseXml gathers the non-empty Name children of the matched node. A list is cached only
 * when at least one name is found. When the file is absent or holds no names, the field stays
 * null, and the next call reads the file again.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.CPCA.Common;
    using Selnevel.elroVo.CPCA.Common.Attribute;
    using Selnevel.elroVo.CPCA.Common.Packet;
    using Selnevel.elroVo.Common.Data;
    using System.Net.Sockets;

    /// <summary>
    /// DeviceConfig.xml関連のUtility。
    /// </summary>
    public static class CDtDeviceConfigUtility
    {
        #region XMLファイルの要素の名称(DeviceConfig.xml)
        /// <summary>
        /// Built once when the type initializes: the common app-data path for "TaskTray", a
        /// directory separator, then the file name. A file added later is still found, because the
        /// path is checked with File.Exists on each uncached load.
        /// </summary>
        private static readonly string XML_FILE_PATH = CIwAppEnvironment.GetCommonAppDataPath("TaskTray", LocaleType.Neutral) + Path.DirectorySeparatorChar + "DeviceConfig.xml";
        private const string XML_NODE_SETTING = "Setting";
        private const string XML_NODE_COMPACT_DEVICE_RULES = "CompactDeviceRules";
        private const string XML_NODE_INCLUDE_NAMES = "IncludeNames";
        private const string XML_NODE_NAME = "Name";
        #endregion
        #region 変数
        /// <summary>
        /// コンパクトデバイス関連のConfigから、対象となるデバイス名称リスト。
        /// </summary>
        private static IList<string> s_includeNames = null;
        #endregion
        #region Public メソッド
        /// <summary>
        /// コンパクトデバイス対象の名称リスト。
        /// </summary>
        /// <returns>IList<string></returns>
        public static IList<string> GetCompactDeviceNames()
        {
            // May return null, not an empty list, when the file, the rules node or any Name entry
            // is missing. Callers must handle null.
            loadCompactDeviceConfig();
            return s_includeNames;
        }
        #endregion
        #region Private メソッド
        /// <summary>
        /// DeviceConfig.xmlをロードして、コンパクトデバイス対象の機種情報を取得する。
        /// </summary>
        private static void loadCompactDeviceConfig()
        {
            // The file is read only while nothing is cached. After a non-null list is stored,
            // later edits to the file are not picked up.
            if (s_includeNames == null)
            {
                if (File.Exists(XML_FILE_PATH))
                {
                    XmlDocument doc = new XmlDocument();
                    // The document is passed by ref, so doc is checked for null again after the
                    // load returns.
                    CIwFile.Load(ref doc, XML_FILE_PATH, false);
                    if (doc != null)
                    {
                        // SelectSingleNode with a bare name is a case-sensitive XPath child step
                        // from the root element. The IncludeNames and Name matches below are
                        // case-insensitive.
                        XmlNode compactDeviceRulesNode = doc.DocumentElement.SelectSingleNode(XML_NODE_COMPACT_DEVICE_RULES);
                        if (compactDeviceRulesNode != null && compactDeviceRulesNode.HasChildNodes)
                        {
                            foreach (XmlNode childNode in compactDeviceRulesNode.ChildNodes)
                            {
                                // The loop does not stop at the first match. With several
                                // IncludeNames nodes, each assignment overwrites the last, so the
                                // final node wins, even when it yields null.
                                if (childNode.Name.Equals(XML_NODE_INCLUDE_NAMES, StringComparison.OrdinalIgnoreCase))
                                {
                                    s_includeNames = parseXml(childNode, XML_NODE_NAME);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IList parse from xmlNode
        /// </summary>
        /// <param name="i_ruleNode">XmlNode i_ruleNode.</param>
        /// <param name="i_childNodeName">i_childNodeName.</param>
        private static IList<string> parseXml(XmlNode i_ruleNode, string i_childNodeName)
        {
            // Stays null until the first matching child, so an input with no usable Name entries
            // returns null rather than an empty list. Document order and duplicates are kept.
            IList<string> names = null;
            if (i_ruleNode != null && i_ruleNode.HasChildNodes)
            {
                foreach (XmlNode childNode in i_ruleNode.ChildNodes)
                {
                    if (childNode != null &&
                        !string.IsNullOrEmpty(childNode.Name) &&
                        childNode.Name.Equals(i_childNodeName, StringComparison.OrdinalIgnoreCase) &&
                        !string.IsNullOrEmpty(childNode.InnerText))
                    {
                        if (names == null)
                        {
                            names = new List<string>();
                        }

                        names.Add(childNode.InnerText);
                    }
                }
            }

            return names;
        }
        #endregion
    }
}
