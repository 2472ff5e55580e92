/*
 * Exposes one process-wide instance that fronts a lazily created CDtMonitorTargetHandler. It
 * forwards every count, limit, list, add, insert, remove, sort and lookup call to that handler.
 * The handler is built on first use through the private MonitorTargetHandler property, and
 * ClearMonitorTarget drops it so the next call starts over with a new one. On construction the
 * instance registers a delegate with CDtMonitorTargetCountManager that reads the handler's count
 * without seiton FAX entries. Because the delegate goes through the property, it always reaches
 * whichever handler is current. The overall maximum comes from that count manager, while the
 * seiton FAX limits come from the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 監視対象(CMonitorTarget)群の管理クラス。<br/>
    /// CMonitorTargetHandlerはこのクラスでハンドルする。
    /// </summary>   
    public class CDtMoniTargetHandlerManager : IDisposable
    {
        /// <summary>
        /// Created by the static initializer when the type is first used, so the constructor and
        /// its delegate registration run once per process. The constructor is private, which leaves
        /// this as the only instance.
        /// </summary>
        private static CDtMoniTargetHandlerManager s_instance = new CDtMoniTargetHandlerManager();
        public static CDtMoniTargetHandlerManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Null until it is first reached through MonitorTargetHandler, and set back to null by
        /// ClearMonitorTarget.
        /// </summary>
        private CDtMonitorTargetHandler m_monitorTargetHandler;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMoniTargetHandlerManager()
        {
            // 監視対象数更新メソッド登録
            Selnevel.elroVo.TaskTray.NewDocumentArrival.Common.CDtMonitorTargetCountManager.Instance.MonitorTargetCountGetDelegate = () => 
            {
                // The lambda captures this rather than the handler, so after ClearMonitorTarget
                // the count manager reads the replacement handler instead of the dropped one.
                // Reading the count can itself be the call that creates the handler.
                return this.MonitorTargetHandler.MonitorTargetCountWithoutSeitonFaxCount; 
            };
        }

        #region プロパティ
        /// <summary>
        /// 監視対象クラスにアクセス
        /// </summary>
        private CDtMonitorTargetHandler MonitorTargetHandler
        {
            get
            {
                // Lazy creation: whichever forwarding member or delegate call comes first builds
                // the handler, and later calls reuse it until ClearMonitorTarget.
                if (m_monitorTargetHandler == null)
                {
                    m_monitorTargetHandler = new CDtMonitorTargetHandler();
                }
                return m_monitorTargetHandler;
            }
        }

        /// <summary>
        /// 現在の監視対象数
        /// </summary>
        public int CurrentNumberOfMonitorTargets
        {
            get
            {
                return this.MonitorTargetHandler.CurrentNumberOfMonitorTargets;
            }
        }

        /// <summary>
        /// 現在の製本FAX数
        /// </summary>
        public int CurrentNumberOfSeitonFax
        {
            get
            {
                return this.MonitorTargetHandler.CurrentNumberOfSeitonFax;
            }
        }

        /// <summary>
        /// 最大の監視対象数
        /// </summary>
        public static int MaximumMonitorTargets
        {
            get
            {
                // Static and read from the count manager rather than the handler, so it works
                // before any handler exists and does not depend on ClearMonitorTarget.
                return Selnevel.elroVo.TaskTray.NewDocumentArrival.Common.CDtMonitorTargetCountManager.Instance.MaxTargetCount;
            }
        }

        /// <summary>
        /// 最大の製本FAX監視対象数
        /// </summary>
        public int MaximumSeitonFaxMonitorTargets
        {
            get
            {
                return this.MonitorTargetHandler.MaximumSeitonFaxMonitorTargets;
            }
        }

        /// <summary>
        /// 最大の製本FAX数
        /// </summary>
        public int MaximumSeitonFax
        {
            get
            {
                return this.MonitorTargetHandler.MaximumSeitonFax;
            }
        }

        /// <summary>
        /// 製本FAXが登録可能かどうか
        /// </summary>
        public bool IsEnableSeitonFaxAdd
        {
            get
            {
                return this.MonitorTargetHandler.IsEnableSeitonFaxAdd;
            }
        }

        /// <summary>
        /// 監視対象リストを取得
        /// </summary>
        public CDtMonitorTargetList TargetList
        {
            get
            {
                return this.MonitorTargetHandler.TargetList;
            }
        }

        /// <summary>
        /// ファイル書込み失敗フラグ<br/>
        /// (一度でも失敗したら有効とする)
        /// </summary>
        public bool IsWriteAccessFailed
        {
            get
            {
                return this.MonitorTargetHandler.IsWriteAccessFailed;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 監視対象を登録する。<br/>
        /// 失敗した場合はExceptionが発生する。
        /// </summary>
        /// <param name="i_target">監視対象</param>
        /// <param name="o_resultList">処理結果を格納するリスト</param>
        public void AddMonitorTarget(CDtMonitorTarget i_target, IList<CDtUpdateTargetData> o_resultList)
        {
            // Passes a null index where InsertMonitorTarget passes the caller's value, with the
            // same two true flags. Where a null index places the target is decided by the handler.
            MonitorTargetHandler.InsertMonitorTarget(i_target, null, true, true, o_resultList);
        }

        /// <summary>
        /// 監視対象を挿入する。<br/>
        /// 失敗した場合はExceptionが発生する。
        /// </summary>
        /// <param name="i_target">監視対象</param>
        /// <param name="i_index">挿入箇所(-1を設定した場合は末尾)</param>
        /// <param name="o_resultList">処理結果を格納するリスト</param>
        public void InsertMonitorTarget(CDtMonitorTarget i_target, int? i_index, IList<CDtUpdateTargetData> o_resultList)
        {
            // The index is handed through unchanged; any check on its range is left to the
            // handler.
            MonitorTargetHandler.InsertMonitorTarget(i_target, i_index, true, true, o_resultList);
        }

        /// <summary>
        /// 監視対象を削除する。<br/>
        /// 失敗した場合はExceptionが発生する。
        /// </summary>
        /// <param name="i_target">監視対象</param>
        /// <param name="o_resultList">処理結果を格納するリスト</param>
        public void RemoveMonitorTarget(CDtMonitorTarget i_target, IList<CDtUpdateTargetData> o_resultList)
        {
            // o_resultList is handed straight to the handler, which fills it for the removal.
            MonitorTargetHandler.RemoveMonitorTarget(i_target, true, o_resultList);
        }

        /// <summary>
        /// 監視対象を再ソートする
        /// </summary>
        /// <param name="i_sortedTargetList">ソート順を格納している監視対象リスト</param>
        public void SortTargetList(ArrayList i_sortedTargetList)
        {
            MonitorTargetHandler.SortTargetList(i_sortedTargetList);
        }

        /// <summary>
        /// 監視対象の一覧を返却する。
        /// </summary>
        public ArrayList EnumMonitorTargets(string cabinetPath)
        {
            return MonitorTargetHandler.EnumMonitorTargets(cabinetPath);
        }

        /// <summary>
        /// スキャン設定されているフォルダか判別する。<br/>
        /// 監視対象登録している場合はtrue、<br/>
        /// していない場合はfalseを返す。
        /// </summary>
        public bool IsMonitorTarget(string cabinetPath, string folderPath)
        {
            // Forwards to the handler's IsMoniorTarget, which decides whether the cabinet and
            // folder pair is registered.
            return MonitorTargetHandler.IsMoniorTarget(cabinetPath, folderPath);
        }

        /// <summary>
        /// 監視対象情報を返す
        /// </summary>
        public CDtMonitorTarget GetMonitorTarget(string i_cabinetPath, string i_folderPath)
        {
            return MonitorTargetHandler.GetMonitorTarget(i_cabinetPath, i_folderPath);
        }

        /// <summary>
        /// 監視対象の種別を返す
        /// </summary>
        public DtMonitorTargetType GetMonitorTargetType(string i_cabinetPath, string i_folderPath)
        {
            return MonitorTargetHandler.GetMonitorTargetType(i_cabinetPath, i_folderPath);
        }

        /// <summary>
        /// 最大監視対象を設定する。
        /// </summary>
        /// <param name="i_num">監視対象の最大数</param>
        /// <param name="i_seitonNum">製本FAX監視対象の最大数</param>
        public void SetMaximumNumberOfTargets(int i_num, int i_seitonNum)
        {
            // Both limits are held by whichever handler is current, and ClearMonitorTarget
            // replaces that handler.
            MonitorTargetHandler.SetMaximumNumberOfTargets(i_num, i_seitonNum);
        }

        /// <summary>
        /// 監視対象の最大数に使用される値を取得します。<br/>
        /// 読み込んだ監視対象ファイルがタスクトレイの仕様上<br/>
        /// 最大値を超えている場合は、この値のまま使用します。
        /// </summary>
        public int DEFAULTMAXNUMTARGETS
        {
            get
            {
                // Returns the count manager's constant, independent of any limit set through
                // SetMaximumNumberOfTargets.
                return Selnevel.elroVo.TaskTray.NewDocumentArrival.Common.CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS;
            }
        }

        /// <summary>
        /// 製本FAX対象の更新を行う
        /// </summary>
        /// <param name="i_target">新しく監視対象となるフォルダ</param>
        /// <param name="i_removeSeitonFaxSubFolderList">削除する製本FAXのサブフォルダリスト</param>
        /// <param name="i_removeTarget">削除する製本FAX監視対象</param>
        /// <param name="i_addTarget">追加する製本FAX監視対象</param>
        /// <param name="o_resultList">更新結果</param>
        public void UpdateSeitonFaxTarget(CDtMonitorTarget i_target, ArrayList i_removeSeitonFaxSubFolderList, CDtMonitorTarget i_removeTarget, CDtMonitorTarget i_addTarget, IList<CDtUpdateTargetData> o_resultList)
        {
            MonitorTargetHandler.UpdateSeitonFaxTarget(i_target, i_removeSeitonFaxSubFolderList, i_removeTarget, i_addTarget, o_resultList);
        }

        /// <summary>
        /// 監視対象をクリアする。
        /// </summary>
        public void ClearMonitorTarget()
        {
            // Only drops the reference. The next member that reaches MonitorTargetHandler,
            // including the count delegate, creates a new handler.
            m_monitorTargetHandler = null;
        }

        #endregion

        #region IDisposable メンバ

        public void Dispose()
        {
            // Standard dispose pattern: the handler is released only on the true path, and
            // SuppressFinalize tells the runtime that no finalizer run is needed after an explicit
            // Dispose.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Skips disposal if the handler was never created or was dropped by
                // ClearMonitorTarget.
                if (m_monitorTargetHandler != null)
                {
                    m_monitorTargetHandler.Dispose();
                }
            }

        }

        #endregion

    }
}
