/*
 * Keeps the file list's observable items together with the view item info list they are built
 * from. Refilling is handed to a value converter, which receives this collection and a parameter
 * list made of the info list, the filters and the comparer, under a lock. Sort reorders the items
 * in place when the comparer allows sorting. While NotifyChanged is false, property and collection
 * change events are not raised at all. The sync counter is only stored here; the constructor sets
 * it to 0 and callers read and write it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// FileListの表示情報リスト
    /// </summary>
    public class CDtFileListViewObservableCollection : ObservableCollection<IDtViewItemInfo>, IDtObservableCollectionInterface
    {
        #region フィールド
        /// <summary>IValueConvert</summary>
        private volatile IValueConverter m_valueConverter = null;

        /// <summary>比較する時の基準</summary>
        private volatile IDtFileListComparer m_listViewComparer = null;

        /// <summary>ロックオブジェクト</summary>
        private object m_lockObject;

        /// <summary>ViewItemのSync回数。Syncを実施するたびに+1される</summary>
        private volatile int m_viewItemInfoListSyncCount;

        /// <summary>対象となる表示情報</summary>
        private volatile CDtViewItemInfoList m_viewItemInfoList = null;

        /// <summary>PropertyChanged通知フラグ</summary>
        private bool m_notifyChanged = true;
        #endregion

        #region メソッド
        /// <summary>
        /// ViewItemInfoListSync回数
        /// </summary>
        public int ViewItemInfoListSyncCount
        {
            get
            {
                return m_viewItemInfoListSyncCount;
            }

            set
            {
                m_viewItemInfoListSyncCount = value;
            }
        }

        /// <summary>
        /// 操作対象となる表示情報
        /// </summary>
        public CDtViewItemInfoList ViewItemInfoList
        {
            get
            {
                return this.m_viewItemInfoList;
            }
        }

        /// <summary>
        /// PropertyChanged通知フラグ
        /// </summary>
        public bool NotifyChanged
        {
            get
            {
                return m_notifyChanged;
            }
            set
            {
                m_notifyChanged = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFileListViewObservableCollection" /> class
        /// </summary>
        public CDtFileListViewObservableCollection()
        {
            m_viewItemInfoListSyncCount = 0;
            // The lock object is created here, so both constructors get one through the chained
            // this() call.
            m_lockObject = new object();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFileListViewObservableCollection" /> class
        /// </summary>
        /// <param name="i_viewItemInfoList">表示用リスト</param>
        public CDtFileListViewObservableCollection(CDtViewItemInfoList i_viewItemInfoList)
            : this()
        {
            m_viewItemInfoList = i_viewItemInfoList;
        }

        /// <summary>
        /// FileListView表示用ObservableCollectionを更新する
        /// </summary>
        /// <param name="i_valueConverter">値コンバートをする処理(非同期用)</param>
        /// <param name="i_filterList">FilterString</param>
        /// <param name="i_listViewComparer">比較する時の基準</param>
        public void UpdateFileListViewObservableCollection(IValueConverter i_valueConverter, IList<string> i_filterList, IDtFileListComparer i_listViewComparer)
        {
            // The lock keeps the converter and comparer fields and the Convert call together, so
            // two updates cannot interleave. Passing a null converter makes the Convert call
            // throw.
            lock (m_lockObject)
            {
                this.m_valueConverter = i_valueConverter;
                this.m_listViewComparer = i_listViewComparer;

                // The converter receives the parameters by position: index 0 is the info list, 1
                // the filter strings and 2 the comparer.
                Collection<object> parameters = new Collection<object>();
                parameters.Add(this.m_viewItemInfoList);
                parameters.Add(i_filterList);
                parameters.Add(this.m_listViewComparer);

                // The return value is discarded. Any effect comes from what the converter does
                // with the collection passed as its value.
                this.m_valueConverter.Convert(this, null, parameters, null);
            }
        }

        /// <summary>
        /// Sortを行う。
        /// </summary>
        /// <param name="i_comparer">比較条件クラス</param>
        public void Sort(IDtFileListComparer i_comparer)
        {
            // A null comparer or one whose CanSort is false leaves the order unchanged.
            if (i_comparer != null && i_comparer.CanSort)
            {
                // The adapter lets the sort run with the given comparer directly on this
                // collection, through its IList interface.
                ArrayList.Adapter(this).Sort(i_comparer);
            }
        }
        #endregion

        #region Override
        /// <summary>
        /// PropertyChangedイベントを送信する。
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // While the flag is off, events are dropped, not deferred. Bound views miss the
            // changes made in that time until a later notification or refresh.
            if (m_notifyChanged)
            {
                base.OnPropertyChanged(e);
            }
        }
        /// <summary>
        /// CollectionChangedイベントを送信する。
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (m_notifyChanged)
            {
                base.OnCollectionChanged(e);
            }
        }
        #endregion
    }
}
