/*
 * Keeps the extract settings shown in the extract list dialog in an observable collection that is
 * filled once from the list given to the constructor. The collection is created lazily on the
 * first read of ExtractList. That lets the fill step clear and refill it without a null check. A
 * null input list leaves the collection empty. After filling, a change notice for ExtractList is
 * raised so bound views pick up the new contents.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 抽出リストダイアログのViewModelです。
    /// </summary>
    public class CDtExtractListDialogViewModel : CDtViewModelBase
    {
        /// <summary>抽出データリスト</summary>
        private ObservableCollection<CDtExtractSettingDisplayData> m_extractDataList = null;

        /// <summary>
        /// 抽出データリストです。
        /// </summary>
        public ObservableCollection<CDtExtractSettingDisplayData> ExtractList
        {
            get
            {
                // Lazy creation means every reader, including the constructor's fill step, gets
                // the same instance.
                if (null == m_extractDataList)
                {
                    m_extractDataList = new ObservableCollection<CDtExtractSettingDisplayData>();
                }
              
                return m_extractDataList;
            }
        }
        
        /// <summary>
        /// CDtExtractListDialogViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_extractDataItems">抽出設定リスト</param>
        public CDtExtractListDialogViewModel(IList<CDtExtractSettingDisplayData> i_extractDataItems)
        {
            setExtractListItems(i_extractDataItems);
        }

        /// <summary>
        /// Extractリストのアイテムを設定します。
        /// </summary>
        /// <param name="i_extractDataItems">抽出設定リスト</param>
        private void setExtractListItems(IList<CDtExtractSettingDisplayData> i_extractDataItems)
        {
            // Clearing first makes a repeated fill replace the contents rather than append to
            // them.
            this.ExtractList.Clear();
            
            if (null != i_extractDataItems)
            {
                // Only the elements are added; the caller's list itself is not stored, so later
                // changes to it are not seen here.
                foreach (CDtExtractSettingDisplayData extractData in i_extractDataItems)
                {
                    this.ExtractList.Add(extractData);
                }
            }

            //リストの変更を通知
            this.NotifyPropertyChanged("ExtractList");
        }
    }
}
