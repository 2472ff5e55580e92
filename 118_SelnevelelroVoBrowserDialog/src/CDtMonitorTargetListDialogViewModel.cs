/*
 * Holds the dialog's list of monitoring destinations as an observable collection, together with a
 * remaining-count callback and a maximum count supplied at construction. The constructor copies
 * the given items into a collection that is created on first access and kept for the object's
 * lifetime, so a view bound to it sees later adds, removals and moves.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 監視展開先一覧ダイアログViewModel
    /// </summary>
    public class CDtMonitorTargetListDialogViewModel : CDtViewModelBase
    {
        #region [Private Field]
        /// <summary>
        /// Called every time MonitorTargetRemain is read; the count is never cached.
        /// </summary>
        private GetRemainMonitorTargetCountDelegate m_remainTargetCountDelegate;
        /// <summary>
        /// Stored from the constructor and returned unchanged by MaximumSeitonFaxMonitorTargets.
        /// </summary>
        private int m_maximumSeitonFaxMonitorTargets;
        private ObservableCollection<CDtMonitorTargetListDialogData> m_monitorTargetList = null;

        #endregion
        #region [Properties]
        /// <summary>
        /// ﾌｫﾙﾀ監視数最大
        /// </summary>
        public int MaximumSeitonFaxMonitorTargets
        {
            get
            {
                return this.m_maximumSeitonFaxMonitorTargets;
            }
        }

        /// <summary>
        /// 監視展開先残数
        /// </summary>
        public int MonitorTargetRemain
        {
            get
            {
                // A null delegate gives 0, and negative counts are clamped: a result of -2 reads
                // as 0, while 5 stays 5.
                int remainCount = m_remainTargetCountDelegate == null ? 0 : m_remainTargetCountDelegate();
                return remainCount >= 0 ? remainCount : 0;
            }
        }

        /// <summary>
        /// ﾌｫﾙﾀ監視展開先一覧
        /// </summary>
        public ObservableCollection<CDtMonitorTargetListDialogData> MonitorTargetList
        {
            get
            {
                // Created lazily and then always the same instance, so bindings keep tracking it.
                if (this.m_monitorTargetList == null)
                {
                    this.m_monitorTargetList = new ObservableCollection<CDtMonitorTargetListDialogData>();
                }
                return this.m_monitorTargetList;
            }
        }
        #endregion

        #region [Constructor]
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="i_folderListItems">監視展開先一覧</param>
        /// <param name="i_remainTargetCount">残数取得ﾃﾞﾘｹﾞｰﾄ</param>
        /// <param name="i_maximumSeitonFaxMonitorTargets">最大登録数</param>
        public CDtMonitorTargetListDialogViewModel(IList<CDtMonitorTargetListDialogData> i_folderListItems, GetRemainMonitorTargetCountDelegate i_remainTargetCount, int i_maximumSeitonFaxMonitorTargets)
        {
            this.setMonitorTargetListItems(i_folderListItems);
            this.m_remainTargetCountDelegate = i_remainTargetCount;
            this.m_maximumSeitonFaxMonitorTargets = i_maximumSeitonFaxMonitorTargets;
        }
        #endregion

        #region [Private Method]
        /// <summary>
        /// 一覧の更新を行う
        /// </summary>
        /// <param name="i_folderListItems">更新一覧</param>
        private void setMonitorTargetListItems(IList<CDtMonitorTargetListDialogData> i_folderListItems)
        {
            // Clearing first makes the collection hold exactly the given items, and null input
            // leaves it empty. Items are copied by reference into this collection, so adding or
            // removing rows later does not change the caller's list.
            this.MonitorTargetList.Clear();
            if (i_folderListItems != null)
            {
                foreach (var initialMonitorListItem in i_folderListItems)
                {
                    this.MonitorTargetList.Add(initialMonitorListItem as CDtMonitorTargetListDialogData);
                }
            }

            NotifyPropertyChanged("MonitorTargetListItems");
        }
        #endregion
    }
}
