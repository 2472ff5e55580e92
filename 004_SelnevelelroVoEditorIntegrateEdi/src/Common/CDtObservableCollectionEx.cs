/*
 * Adds a bulk append to ObservableCollection. It fills the underlying Items list directly, so no
 * per-item events fire, and then raises a single Add notification for the whole batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 拡張ObservableCollectionクラス
    /// </summary>
    /// <typeparam name="T">要素の型</typeparam>
    public class CDtObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Collectionをまとめて追加する。
        /// </summary>
        /// <param name="i_list">リスト</param>
        public void AddRange(IList<T> i_list)
        {
            if (i_list == null)
                throw new ArgumentNullException("i_list");
            // The starting index is the count before appending. With 3 existing items and 2 new
            // ones, the event reports index 3.
            int index = this.Items.Count;
            foreach (T obj in i_list)
            {
                this.Items.Add(obj);
            }
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, i_list as IList, index));
        }
    }
}
