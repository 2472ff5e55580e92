/*
 * Holds the folder entries shown in a list dialog and reports how many auto-execution targets
 * remain. The constructor copies the given items into the observable list, then stores the
 * delegate. AutoExecutionTargetRemain asks the delegate afresh on every read.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Dialog
{
    public class CDtAutoExecutionFolderListDialogViewModel : CDtViewModelBase
    {
        private GetRemainMonitorTargetCountDelegate m_remainTargetCountDelegate;
        private ObservableCollection<CDtAutoExecutionFolderListDialogData> m_autoExecutionTargetList;
        public int AutoExecutionTargetRemain
        {
            get
            {
                // With no delegate the count is 0. Otherwise the delegate is called each time the
                // property is read, so the value is never cached.
                int targetCount = this.m_remainTargetCountDelegate?.Invoke() ?? 0;
                // Negative counts are clamped, so -3 is reported as 0.
                return targetCount >= 0 ? targetCount : 0;
            }
        }

        public ObservableCollection<CDtAutoExecutionFolderListDialogData> AutoExecutionTargetList
        {
            get
            {
                // Created on first use, so callers and the constructor never see a null list.
                if (this.m_autoExecutionTargetList == null)
                {
                    this.m_autoExecutionTargetList = new ObservableCollection<CDtAutoExecutionFolderListDialogData>();
                }
                return this.m_autoExecutionTargetList;
            }
        }

        public CDtAutoExecutionFolderListDialogViewModel(IList<CDtAutoExecutionFolderListDialogData> folderListItems, GetRemainMonitorTargetCountDelegate remainTargetCountDelegate)
        {
            // The list is cleared first, so a null argument leaves it empty rather than failing.
            this.setAutoExecutionTargetListItems(folderListItems);
            this.m_remainTargetCountDelegate = remainTargetCountDelegate;
        }

        private void setAutoExecutionTargetListItems(IList<CDtAutoExecutionFolderListDialogData> folderListItems)
        {
            this.AutoExecutionTargetList.Clear();
            if (folderListItems != null)
            {
                foreach (CDtAutoExecutionFolderListDialogData targetListItem in folderListItems)
                {
                    this.AutoExecutionTargetList.Add(targetListItem);
                }
            }
            this.NotifyPropertyChanged("AutoExecutionTargetListItems");
        }
    }
}
