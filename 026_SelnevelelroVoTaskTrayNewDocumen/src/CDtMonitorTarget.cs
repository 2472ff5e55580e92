/*
 * Holds one monitor target: a cabinet path, a folder path and a DtMonitorTargetType, plus the
 * seiton FAX sub-target list and configuration used when the target is a seiton FAX folder. Every
 * Is... flag is derived only from the stored type, so changing MonitorTargetType changes what
 * every flag reports. Each constructor funnels into UpdateMember, which assigns the five values as
 * given. Clone builds a new object from the same references, so the clone shares its list and
 * configuration object with the source.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml.Serialization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 監視対象(フォルダ、検索条件)クラス
    /// </summary>
    [Serializable]
    public class CDtMonitorTarget
    {
        private string m_cabinetPath;
        private string m_folderPath;
        private DtMonitorTargetType m_monitorTargetType;

        // 製本FAX用監視対象リスト（検索条件の場合）
        private ArrayList m_seitonFaxTargetList;

        // 製本FAX設定データ（検索条件の場合）
        private CDtSeitonConfigData m_seitonConfigData;

        public string CabinetPath
        {
            get
            {
                return m_cabinetPath;
            }
            set
            {
                m_cabinetPath = value;
            }
        }

        /// <summary>
        /// Address and FolderPath read and write the same field. Both are virtual, so a subclass
        /// can present a different address while storing the path the same way.
        /// </summary>
        public virtual string Address
        {
            get
            {
                return m_folderPath;
            }
            set
            {
                m_folderPath = value;
            }
        }

        public virtual string FolderPath
        {
            get
            {
                return m_folderPath;
            }
            set
            {
                m_folderPath = value;
            }
        }

        /// <summary> 監視対象設定かどうか。</summary>
        public bool IsMonitorSetting
        {
            get
            {
                bool isSetting = false;

                // True for Normal, both category search condition types, SeitonFax and
                // SeitonFaxWithoutFolderRule. SeitonFaxSubFolder, None and the remaining types
                // give false.
                if (IsNormalFolderOrSearchConditionSetting || IsSeitonFaxSetting)
                {
                    isSetting = true;
                }

                return isSetting;
            }
        }

        /// <summary>
        /// 通常フォルダ又は検索条件の監視対象かどうか
        /// </summary>
        public bool IsNormalFolderOrSearchConditionSetting
        {
            get
            {
                bool isSetting = false;

                // A plain Normal target qualifies directly; the two category search condition
                // types qualify through IsSearchConditionSetting.
                if (m_monitorTargetType.Equals(DtMonitorTargetType.Normal) || this.IsSearchConditionSetting)
                {
                    isSetting = true;
                }

                return isSetting;
            }
        }

        /// <summary>
        /// 製本FAXの監視対象かどうか
        /// </summary>
        public bool IsSeitonFaxSetting
        {
            get
            {
                bool isSetting = false;

                // SeitonFaxSubFolder is not included, so subfolder entries do not count as seiton
                // FAX settings.
                if (m_monitorTargetType.Equals(DtMonitorTargetType.SeitonFax) || m_monitorTargetType.Equals(DtMonitorTargetType.SeitonFaxWithoutFolderRule))
                {
                    isSetting = true;
                }

                return isSetting;
            }
        }

        /// <summary> 監視中かどうか。（スキャンなど）</summary>
        public bool IsMonitoring
        {
            get
            {
                bool isSetting = false;

                // Differs from IsMonitorSetting on the seiton FAX types. A SeitonFax parent is a
                // setting but is not monitored itself, a SeitonFaxSubFolder is monitored but is
                // not a setting, and SeitonFaxWithoutFolderRule is both.
                if (IsNormalFolderOrSearchConditionSetting || IsSeitonFaxMonitoring)
                {
                    isSetting = true;
                }

                return isSetting;
            }
        }
        /// <summary>
        /// 製本FAXのサブフォルダ監視中かかどうか。（スキャンなど）
        /// </summary>
        public bool IsSeitonFaxMonitoring
        {
            get
            {
                bool isSetting = false;

                if (m_monitorTargetType.Equals(DtMonitorTargetType.SeitonFaxSubFolder) || m_monitorTargetType.Equals(DtMonitorTargetType.SeitonFaxWithoutFolderRule))
                {
                    isSetting = true;
                }

                return isSetting;
            }
        }

        /// <summary> 監視対象種別を変更：設定ツールからの通知用</summary>
        public DtMonitorTargetType MonitorTargetType
        {
            get
            {
                return m_monitorTargetType;
            }
            set
            {
                m_monitorTargetType = value;
            }
        }

        /// <summary>
        /// 製本FAX用監視対象リスト。
        /// </summary>
        public ArrayList SeitonFaxTargetList
        {
            get
            {
                // Created on first read, so callers get a list even for targets built with a null
                // list, such as a non-seiton type from the three-argument constructor. The new
                // list then stays attached to this object.
                if (m_seitonFaxTargetList == null)
                {
                    m_seitonFaxTargetList = new ArrayList();
                }
                return m_seitonFaxTargetList;
            }
        }

        /// <summary> 製本FAX設定データ</summary>
        public CDtSeitonConfigData SeitonConfigData
        {
            get
            {
                return m_seitonConfigData;
            }
            set
            {
                this.m_seitonConfigData = value;
            }
        }

        /// <summary>
        /// 製本FAX設定データが設定されているかどうか
        /// </summary>
        public bool IsSeitonFaxInitialized
        {
            get
            {
                // Only the two seiton FAX setting types need configuration data. Every other type,
                // including SeitonFaxSubFolder, reports true whatever SeitonConfigData holds.
                if (this.IsSeitonFaxSetting)
                {
                    if (m_seitonConfigData != null)
                    {
                        return true;
                    }
                    return false;
                }

                return true;
            }
        }

        /// <summary> 検索条件の監視が設定されているかどうか 　</summary>
        public bool IsSearchConditionSetting
        {
            get
            {
                bool isSetting = false;

                // Covers only the two category search condition types; a plain Normal target does
                // not count here.
                if (m_monitorTargetType.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition)
                    || m_monitorTargetType.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
                {
                    isSetting = true;
                }

                return isSetting;
            }
        }


        /// <summary> コンストラクタ </summary>
        public CDtMonitorTarget()
            : this(string.Empty, string.Empty, DtMonitorTargetType.None, new System.Collections.ArrayList(), null)
        {
        }

        /// <summary>
        /// Gives a fresh empty list only to SeitonFax and SeitonFaxWithoutFolderRule and passes
        /// null otherwise. It always starts without configuration data.
        /// </summary>
        public CDtMonitorTarget(string i_cabinetPath, string i_folderPath, DtMonitorTargetType i_monitorTargetType)
            : this(i_cabinetPath, i_folderPath, i_monitorTargetType,
                (i_monitorTargetType.Equals(DtMonitorTargetType.SeitonFax) || i_monitorTargetType.Equals(DtMonitorTargetType.SeitonFaxWithoutFolderRule)) ?
                    new System.Collections.ArrayList() : null,
                    null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_cabinetPath">キャビネット名</param>
        /// <param name="i_folderPath">フォルダ名</param>
        public CDtMonitorTarget(string i_cabinetPath, string i_folderPath, DtMonitorTargetType i_monitorTargetType, ArrayList i_seitonFAXTargetList, CDtSeitonConfigData i_seitonConfigData)
        {
            // Routes through UpdateMember, so construction and later updates assign the fields the
            // same way.
            UpdateMember(i_cabinetPath, i_folderPath, i_monitorTargetType, i_seitonFAXTargetList, i_seitonConfigData);
        }

        /// <summary>
        /// 文字列表現
        /// </summary>
        /// <returns></returns>
        override public string ToString()
        {
            // Produces text such as
            // CabinetPath:c;FolderPath:f;MonitorTargetType:Normal;IsSeitonFaxInitialized:True. The
            // list contents and the configuration values are not included.
            StringBuilder comment = new StringBuilder();

            comment.Append("CabinetPath:");
            comment.Append(CabinetPath);

            comment.Append(";FolderPath:");
            comment.Append(FolderPath);

            comment.Append(";MonitorTargetType:");
            comment.Append(MonitorTargetType);

            comment.Append(";IsSeitonFaxInitialized:");
            comment.Append(IsSeitonFaxInitialized);

            return comment.ToString();
        }

        /// <summary>
        /// Overwrites all five fields with the given references, including null for the list and
        /// the configuration. A null list is replaced lazily the next time SeitonFaxTargetList is
        /// read.
        /// </summary>
        public void UpdateMember(string i_cabinetPath, string i_folderPath, DtMonitorTargetType i_monitorTargetType, System.Collections.ArrayList i_seitonFAXTargetList, CDtSeitonConfigData i_seitonConfigData)
        {
            m_cabinetPath = i_cabinetPath;
            m_folderPath = i_folderPath;
            m_monitorTargetType = i_monitorTargetType;

            m_seitonFaxTargetList = i_seitonFAXTargetList;
            m_seitonConfigData = i_seitonConfigData;
        }

        public CDtMonitorTarget Clone()
        {
            // Passes the same list and configuration references, so adding to the clone's
            // SeitonFaxTargetList also changes the source's list. The exception is a source list
            // that is still null: each object then creates its own list on first read.
            return new CDtMonitorTarget(m_cabinetPath, m_folderPath, m_monitorTargetType, m_seitonFaxTargetList, m_seitonConfigData);
        }
    }
}
