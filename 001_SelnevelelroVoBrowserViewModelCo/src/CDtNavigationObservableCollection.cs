/*
 * An observable collection of tree item view models for a virtual folder in navigation mode. Its
 * contents are produced by an IValueConverter rather than added directly.
 * UpdateNavigationObservableCollection passes the converter this collection, the stored view item
 * list and the parent node, under a per-instance lock. The collection also keeps a sync counter
 * that callers can read and write. Sort reorders items in place when a comparer allows it.
 * NotifyChanged can silence property-change events while leaving collection-change events
 * untouched.
 */
using System;
using System.Windows.Data;
using System.Collections;
using Selnevel.elroVo.Browser.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtNavigationObservableCollection

    /// <summary>
    /// ナビゲーションON時の仮想フォルダのItemsです。
    /// なんちゃってレイジーローディング、を実現しています。
    /// </summary>
    public class CDtNavigationObservableCollection : ObservableCollection<CDtTreeItemViewModel>, IDtObservableCollectionInterface
    {
        /// <summary>コンバーター</summary>
        private volatile IValueConverter m_valueConverter;

        /// <summary>ロックオブジェクト</summary>
        private object m_lockObject;

        /// <summary>リストの同期数</summary>
        private volatile int m_viewItemInfoListSyncCount;

        /// <summary>リストの同期数</summary>
        public int ViewItemInfoListSyncCount
        {
            get { return m_viewItemInfoListSyncCount; }
            set { m_viewItemInfoListSyncCount = value; }
        }

        /// <summary>リストアイテム</summary>
        private volatile CDtViewItemInfoList m_viewItemInfoList;

        /// <summary>リストアイテム</summary>
        public CDtViewItemInfoList ViewItemInfoList
        {
            get { return m_viewItemInfoList; }
        }

        /// <summary>
        /// NotifyChange拒否フラグ
        /// </summary>
        public bool NotifyChanged
        {
            get { return m_notifyChanged; }
            set { m_notifyChanged = value; }
        }

        /// <summary>
        /// NotifyChange拒否フラグ
        /// </summary>
        private bool m_notifyChanged = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtNavigationObservableCollection()
            : base()
        {
            // The sync counter starts at zero; after that only callers change it, through
            // ViewItemInfoListSyncCount.
            m_viewItemInfoListSyncCount = 0;
            // Each instance has its own lock, so updates on different collections do not block
            // each other.
            m_lockObject = new object();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_viewItemInfoList">既存の仮想フォルダ情報リスト</param>
        public CDtNavigationObservableCollection(CDtViewItemInfoList i_viewItemInfoList)
            : this()
        {
            // The parameterless constructor runs first, so the lock exists before the list is
            // stored. The list itself has no public setter.
            m_viewItemInfoList = i_viewItemInfoList;
        }

        /// <summary>
        /// ナビゲーションObservableCollectionを更新
        /// </summary>
        /// <param name="i_valueConverter">バリューコンバーター（CDtViewItemInfoListをCDtTreeItemViewModelに変換するVC）</param>
        /// <param name="i_parentDirectoryItem">親要素</param>
        public void UpdateNavigationObservableCollection(IValueConverter i_valueConverter, CDtTreeItemViewModel i_parentDirectoryItem)
        {
            // The lock keeps the converter assignment and the Convert call together, so two
            // overlapping updates cannot mix one caller's converter with another's run.
            lock (m_lockObject)
            {
                m_valueConverter = i_valueConverter;

                // The order is part of the contract with the converter: the view item list comes
                // first and the parent node second. Without the list-taking constructor, the list
                // entry is null.
                Collection<System.Object> values = new Collection<System.Object>() {
                    m_viewItemInfoList,
                    i_parentDirectoryItem
                };
                // ValueConverterでバインディングしているからConvertメソッドを叩いてあげる
                // 引数に最新のViewItemInfoListと親要素を渡す
                m_valueConverter.Convert(this,
                    null,
                    values,
                    null);
            }
        }

        /// <summary>ソートを行います。</summary>
        /// <param name="i_comparer">ソートロジック。ソートを行わない場合はnullを指定。</param>
        public void Sort(IDtFileListComparer i_comparer)
        {
            // A null comparer, or one whose CanSort is false, leaves the order unchanged.
            if (null != i_comparer && i_comparer.CanSort)
            {
                // ArrayList.Adapter wraps this collection without copying it, so the sort
                // rearranges the items of this collection through its IList interface.
                ArrayList.Adapter(this).Sort(i_comparer);
            }
        }

        /// <summary>
        /// 通知イベントのオーバーライド
        /// 通知拒否フラグが有効なら基底処理を呼ばない
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Only property-change notifications are suppressed. OnCollectionChanged is not
            // overridden, so adds, removes and replacements are still raised.
            if (m_notifyChanged)
            {
                base.OnPropertyChanged(e);
            }
        }

    }

    #endregion

}
