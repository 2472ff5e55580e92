/*
 * Serializable holder for two monitoring limits, the maximum number of monitor targets and of
 * Seiton-Fax targets, exposed as plain get/set properties. Nothing validates the values, so both
 * stay 0 until they are set, and ToString joins them into a single line.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// MonitorTargetManager用のコンフィグ情報を管理するクラスです。
    /// </summary>
    [Serializable]
    public class CDtMonitorConfig
    {
        /// <summary>
        /// 最大監視対象数
        /// </summary>
        private int m_maxTargets;

        /// <summary>
        /// 最大Seiton-Fax監視対象数
        /// </summary>
        private int m_maxSeitonFaxTargets;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtMonitorConfig()
        {

        }

        /// <summary>
        /// 最大監視対象数
        /// </summary>
        public int MaxTargets
        {
            get { return m_maxTargets; }
            set { m_maxTargets = value; }
        }

        /// <summary>
        /// 最大Seiton-Fax監視対象数
        /// </summary>
        public int MaxSeitonFaxTargets
        {
            get { return m_maxSeitonFaxTargets; }
            set { m_maxSeitonFaxTargets = value; }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString</returns>
        public override string ToString()
        {
            // Labels and values are appended with no delimiter, so MaxTargets 5 and
            // MaxSeitonFaxTargets 2 give "MaxTargets:5MaxSeitonFaxTargets:2".
            return new StringBuilder()
                .Append("MaxTargets:").Append(MaxTargets)
                .Append("MaxSeitonFaxTargets:").Append(MaxSeitonFaxTargets)
                .ToString();
        }
    }
}
