/*
 * Records the outcome of one monitor target update as a copy of the target, plus a
 * DtUpdateTargetStatus and optionally the target as it was before. It derives from
 * CDtMonitorTarget so it can be handled like any target. The constructor copies the source's paths
 * and type and shares its seiton FAX list and configuration references.
 */
using System;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 監視対象更新時のエラー情報格納クラス
    /// </summary>
    /// <seealso cref="CDtMonitorTargetHandler"/>
    public class CDtUpdateTargetData : CDtMonitorTarget
    {
        #region プロパティ

        public DtUpdateTargetStatus UpdateTargetStatus { get; private set; }

        public CDtMonitorTarget OldMonitorTarget { get; private set; }

        /// <summary> アドレスを返す。</summary>
        /// <returns>アドレス</returns>
        public override string Address
        {
            get
            {
                // For the two category search condition types, the stored folder path is passed
                // through CDtDefines.GetFolderPath with false before it is returned. Every other
                // type returns FolderPath as it is.
                if (MonitorTargetType.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition) || MonitorTargetType.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
                {
                    return CDtDefines.GetFolderPath(FolderPath, false);
                }
                else
                {
                    return FolderPath;
                }
            }
            set
            {
                // Writes the raw path, so reading Address back can give a different value for the
                // search condition types.
                FolderPath = value;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// シリアライズを行うためのコンストラクタ
        /// </summary>
        public CDtUpdateTargetData()
        {
        }
        /// <summary>
        /// Status-only form; OldMonitorTarget stays null.
        /// </summary>
        public CDtUpdateTargetData(CDtMonitorTarget i_monitorTarget, DtUpdateTargetStatus i_updateTargetStatus) :
            this(i_monitorTarget, i_updateTargetStatus, null)
        {

        }

        /// <summary>
        /// CUpdateTargetDataクラスのコンストラクタ
        /// </summary>
        /// <param name="i_monitorTarget">監視対象</param>
        /// <param name="i_updateTargetStatus">更新状態</param>
        /// <param name="i_oldMonitorTarget">更新前の監視対象</param>
        public CDtUpdateTargetData(CDtMonitorTarget i_monitorTarget, DtUpdateTargetStatus i_updateTargetStatus, CDtMonitorTarget i_oldMonitorTarget) :
            base(i_monitorTarget == null ? string.Empty : i_monitorTarget.CabinetPath,
                i_monitorTarget == null ? string.Empty : i_monitorTarget.FolderPath,
                i_monitorTarget == null ? DtMonitorTargetType.None : i_monitorTarget.MonitorTargetType,
                i_monitorTarget == null ? new System.Collections.ArrayList() : i_monitorTarget.SeitonFaxTargetList,
                i_monitorTarget == null ? null : i_monitorTarget.SeitonConfigData)
        {
            // A null source gives empty paths, type None, a new empty list and no configuration,
            // so a status can still be recorded without a target.
            UpdateTargetStatus = i_updateTargetStatus;
            OldMonitorTarget = i_oldMonitorTarget;
        }
        #endregion
    }
}
