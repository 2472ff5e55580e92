/*
 * Adds AddRange to ObservableCollection<T>, which inserts several items but raises a single Add
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// INotifyCollectionChangedを実装したジェネリックなコレクションクラス
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <remarks>
    /// 拡張機能
    /// ０：AddRange
    /// </remarks>
    public class CDtObservableCollectionEx<T> : ObservableCollection<T>
    {
        #region Method
        /// <summary>
        /// 複数アイテムを追加する
        /// </summary>
        /// <param name="i_list"></param>
        public void AddRange(IList<T> i_list)
        {
            // A null list is rejected before anything changes; an empty list still raises an Add
            // event with no items.
            if (i_list == null)
            {
                throw new ArgumentNullException("i_list");
            }
            // The starting index is captured before inserting. With 3 existing items and 2 new
            // ones, the event reports index 3.
            int index = Items.Count;
            foreach (var item in i_list)
            {
                // Adding through Items bypasses the per-item CollectionChanged events that Add
                // would raise.
                this.Items.Add(item);
            }
            // One event describes the whole batch, so bindings update once instead of once per
            // item.
            base.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs((NotifyCollectionChangedAction.Add), i_list as System.Collections.IList, index));
        }
        #endregion
    }
}
