/*
 * Keeps an ordered ArrayList of CDtMonitorTarget objects and guards every read and write with a
 * lock on one static object, which all instances of the class share. Reads hand back new ArrayList
 * snapshots, some filtered by the target's flags, so callers can iterate without holding the lock.
 * The elements in those snapshots are the same objects held internally. Lookups compare FolderPath
 * case-insensitively under the current culture and return the first match; those that take a
 * target also require the same MonitorTargetType, and none look at CabinetPath. RemoveTarget and
 * Contains call GetIndex and GetMonitorTarget inside their own lock, which works because a thread
 * may re-enter a lock it already holds.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 監視対象リストクラス
    /// </summary>
    /// <seealso cref="CDtMonitorTarget"/>
    public class CDtMonitorTargetList
    {
        // リストオブジェクトのロック用オブジェクト
        private static object s_lockObject = new object();

        // 監視対象リスト
        private ArrayList m_targetList;

        [XmlArrayItem(typeof(CDtMonitorTarget))]
        public ArrayList TargetList
        {
            get
            {
                lock (s_lockObject)
                {
                    // Copying under the lock means a concurrent AddTarget cannot change
                    // m_targetList in the middle of the foreach, which would make the enumeration
                    // throw. Adding to or removing from the returned list leaves the internal list
                    // unchanged.
                    ArrayList al = new ArrayList();

                    foreach (CDtMonitorTarget target in m_targetList)
                    {
                        al.Add(target);
                    }
                    return al;
                }
            }
        }

        /// <summary>
        /// 設定された監視対象を返却します。
        /// </summary>
        public ArrayList SettingList
        {
            get
            {
                lock (s_lockObject)
                {
                    ArrayList al = new ArrayList();

                    foreach (CDtMonitorTarget target in m_targetList)
                    {
                        // Keeps Normal, category search condition, SeitonFax and
                        // SeitonFaxWithoutFolderRule entries, so SeitonFaxSubFolder entries are
                        // left out.
                        if (target.IsMonitorSetting)
                        {
                            al.Add(target);
                        }
                    }
                    return al;
                }
            }
        }

        /// <summary>
        /// 通常フォルダ又は検索条件の監視対象を返します。
        /// </summary>
        [XmlArrayItem(typeof(CDtMonitorTarget))]
        public ArrayList NormalMonitorTargetList
        {
            get
            {
                lock (s_lockObject)
                {
                    ArrayList al = new ArrayList();

                    foreach (CDtMonitorTarget target in m_targetList)
                    {
                        // Unlike SettingList, this also drops both seiton FAX setting types,
                        // leaving Normal and the two category search condition types.
                        if (target.IsNormalFolderOrSearchConditionSetting)
                        {
                            al.Add(target);
                        }
                    }
                    return al;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMonitorTargetList()
        {
            m_targetList = new ArrayList();
        }

        #region メソッド

        /// <summary>
        /// 監査対象を追加する。
        /// </summary>
        /// <param name="target">追加する監査対象</param>
        public void AddTarget(CDtMonitorTarget target)
        {
            lock (s_lockObject)
            {
                // There is no duplicate check: a target whose folder and type are already listed
                // is added again, and later lookups only find the first copy.
                m_targetList.Add(target);
            }
        }

        /// <summary>
        /// 監査対象を削除する。
        /// </summary>
        /// <param name="target">削除する監査対象</param>
        public void RemoveTarget(CDtMonitorTarget target)
        {
            lock (s_lockObject)
            {
                // 監視対象のIndex位置を取得
                int index = GetIndex(target);
                // GetIndex returns -1 when nothing matches, and the call then does nothing. Only
                // the first matching entry is removed, even if duplicates exist.
                if (index != -1)
                {
                    m_targetList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// 監査対象を指定したindex位置に挿入する。
        /// </summary>
        /// <param name="index">挿入位置</param>
        /// <param name="target">監視対象</param>
        public void InsertTarget(int index, CDtMonitorTarget target)
        {
            lock (s_lockObject)
            {
                // ArrayList.Insert accepts 0 through Count, where Count appends. Any other index
                // throws ArgumentOutOfRangeException out of this method.
                m_targetList.Insert(index, target);
            }
        }

        /// <summary>
        /// 指定したフォルダの監査対象タイプを返却する。
        /// 該当するフォルダが存在しない場合は、DtMonitorTargetType.Noneを返却する。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>監査対象の種別</returns>
        public DtMonitorTargetType GetMonitorTargetType(string i_folderPath)
        {
            lock (s_lockObject)
            {
                // A null or empty path returns None before the loop, so callers cannot tell it
                // apart from a path that is not in the list.
                if (string.IsNullOrEmpty(i_folderPath))
                {
                    return DtMonitorTargetType.None;
                }
                foreach (CDtMonitorTarget target in m_targetList)
                {
                    // Matches on folder path only. If the same folder is listed under two types,
                    // the type of the earlier entry is returned.
                    if (target.FolderPath.Equals(i_folderPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return target.MonitorTargetType;
                    }
                }
                return DtMonitorTargetType.None;
            }
        }

        /// <summary>
        /// 指定したtargetを所有しているCktMonitorTargetListオブジェクトかをどうか。
        /// </summary>
        public bool Contains(CDtMonitorTarget target)
        {
            lock (s_lockObject)
            {
                // Membership means an entry with the same folder path and type, not the same
                // object reference.
                if (GetMonitorTarget(target) == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 指定したtargetに一致するCktMonitorTargetクラスのオブジェクトを返却する。
        /// 
        /// </summary>
        /// <param name="i_target"></param>
        /// <returns>一致するものがない場合は、nullを返却する。</returns>
        public CDtMonitorTarget GetMonitorTarget(CDtMonitorTarget i_target)
        {
            lock (s_lockObject)
            {
                if (i_target == null)
                {
                    return null;
                }
                foreach (CDtMonitorTarget target in m_targetList)
                {
                    // Example: a stored target with FolderPath A\B and type Normal matches a query
                    // for a\b with type Normal, but not a\b with type SeitonFax.
                    if (target.FolderPath.Equals(i_target.FolderPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (target.MonitorTargetType.Equals(i_target.MonitorTargetType))
                        {
                            return target;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 指定したフォルダパスに一致するCktMonitorTargetクラスのオブジェクトを返却する。
        /// 
        /// </summary>
        /// <param name="i_folderPath"></param>
        /// <returns>一致するものがない場合は、nullを返却する。</returns>
        public CDtMonitorTarget GetMonitorTarget(string i_folderPath)
        {
            lock (s_lockObject)
            {
                if (string.IsNullOrEmpty(i_folderPath))
                {
                    return null;
                }
                foreach (CDtMonitorTarget target in m_targetList)
                {
                    // Path-only match, so the first entry for the folder is returned whatever its
                    // type.
                    if (target.FolderPath.Equals(i_folderPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return target;
                    }
                }
                return null;
            }
        }

        /// <summary> この監査対象リストをクリアする。</summary>
        public void Clear()
        {
            lock (s_lockObject)
            {
                m_targetList.Clear();
            }
        }

        /// <summary>
        /// 指定監視対象を持つインデックスを返却する。
        /// </summary>
        /// <param name="i_target"></param>
        /// <returns>該当するインデックスがない場合は、「-1」を返却する。</returns>
        public int GetIndex(CDtMonitorTarget i_target)
        {
            lock (s_lockObject)
            {
                if (i_target != null)
                {
                    // i counts every entry visited, matching or not, so it always equals the
                    // position of the current element in m_targetList.
                    int i = 0;
                    foreach (CDtMonitorTarget target in m_targetList)
                    {
                        if (target.FolderPath.Equals(i_target.FolderPath, StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (target.MonitorTargetType.Equals(i_target.MonitorTargetType))
                            {
                                return i;
                            }
                        }
                        i++;
                    }
                }
                return -1;
            }
        }
        #endregion
    }
}
