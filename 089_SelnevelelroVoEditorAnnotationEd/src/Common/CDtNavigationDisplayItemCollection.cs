/*
 * Keeps an observable list of display items built from a source sequence, sorted by
 * ComparerSource, and follows that source's Add, Remove, Replace and Reset notifications when it
 * implements INotifyCollectionChanged. Items come from the CreateDisplayItem delegate and are
 * placed by binary search, so order follows the comparer, not the source position. The constructor
 * only stores the source and subscribes; callers set CreateDisplayItem and then call
 * ResetDisplayItemCollection to fill the list, and Dispose detaches the handler. Public Add,
 * Insert and Move are replaced by versions that throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// ナビゲーションの表示アイテム一覧のCollection
    /// </summary>
    /// <typeparam name="TSource">元データの型</typeparam>
    internal class CDtNavigationDisplayItemCollection<TSource>
        : ObservableCollection<CDtNavigationDisplayItemBase<TSource>>, IDisposable
    {
        /// <summary>
        /// 同期オブジェクト
        /// </summary>
        private static Object s_lockObject = new object();

        /// <summary>
        /// 元データ一覧
        /// </summary>
        private IEnumerable<TSource> m_source;

        /// <summary>
        /// Disposeが完了しているか
        /// </summary>
        private Boolean m_disposed;

        /// <summary>
        /// 元データ同士の等値比較子
        /// </summary>
        private IEqualityComparer<TSource> _equalityComparerSource;

        /// <summary>
        /// 元データの比較子
        /// </summary>
        private IComparer<TSource> _comparerSource;

        /// <summary>
        /// ナビゲーションのDisplayItem生成用Function
        /// </summary>
        internal Func<TSource, CDtNavigationDisplayItemBase<TSource>> CreateDisplayItem
        {
            // Leaving this unset, or returning null from it, means that source item is not shown;
            // Dispose sets it back to null.
            get;
            set;
        }

        /// <summary>
        /// 元データ同士の等値比較子
        /// </summary>
        private IEqualityComparer<TSource> EqualityComparerSource
        {
            get
            {
                // An unset or null comparer falls back to EqualityComparer<TSource>.Default, which
                // uses TSource's own Equals.
                return _equalityComparerSource ?? EqualityComparer<TSource>.Default;
            }
            set
            {
                _equalityComparerSource = value;
            }
        }

        /// <summary>
        /// 元データの比較子
        /// </summary>
        private IComparer<TSource> ComparerSource
        {
            get
            {
                // Null falls back to Comparer<TSource>.Default, which throws when comparing if
                // TSource implements neither IComparable<TSource> nor IComparable.
                return _comparerSource ?? Comparer<TSource>.Default;
            }
            set
            {
                _comparerSource = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_equalityComparer">Sourceのコレクション比較子</param>
        /// <param name="i_comparer">Sourceの比較子</param>
        /// <param name="i_source">データ元となるもの</param>
        internal CDtNavigationDisplayItemCollection(
            IEqualityComparer<TSource> i_equalityComparer,
            IComparer<TSource> i_comparer,
            IEnumerable<TSource> i_source)
        {
            // Only the source is required; null comparers are accepted and replaced by the
            // defaults in the property getters.
            if (i_source == null)
            {
                throw new ArgumentNullException("i_source");
            }

            m_disposed = false;
            EqualityComparerSource = i_equalityComparer;
            ComparerSource = i_comparer;
            // The reference is kept, so a later rebuild rereads whatever the source holds then; a
            // source without change events is read only at that point.
            m_source = i_source;

            INotifyCollectionChanged sourceCollection = i_source as INotifyCollectionChanged;
            if (sourceCollection != null)
            {
                sourceCollection.CollectionChanged += sourceCollectionChangedEventHandler;
            }
        }

        /// <summary>
        /// Dispose処理
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose処理
        /// </summary>
        /// <param name="i_disposeManaged">マネージ領域解放判定フラグ</param>
        protected virtual void Dispose(Boolean i_disposeManaged)
        {
            // The lock is static, so it is shared by every instance with the same TSource, and it
            // guards only this disposal step.
            lock (s_lockObject)
            {
                if (!m_disposed)
                {
                    // The source's event holds a reference to this collection until the handler is
                    // removed here.
                    if (i_disposeManaged)
                    {
                        INotifyCollectionChanged sourceCollection = m_source as INotifyCollectionChanged;
                        if (sourceCollection != null)
                        {
                            sourceCollection.CollectionChanged -= sourceCollectionChangedEventHandler;
                        }

                        CreateDisplayItem = null;
                        // Setting ComparerSource to null only makes its getter return the default
                        // comparer; EqualityComparerSource is left as it is.
                        ComparerSource = null;
                    }

                    // A second Dispose finds the flag set and does nothing; no other member checks
                    // it, so after disposal a rebuild just gives an empty list because no delegate
                    // is left.
                    m_disposed = true;
                }
            }
        }

        /// <summary>
        /// インデクサ
        /// </summary>
        public CDtNavigationDisplayItemBase<TSource> this[Int32 i_index]
        {
            get
            {
                // Declared with new and without a setter, so index writes do not compile through
                // this type; Collection<T> and IList references still reach the base setter.
                return base[i_index];
            }
        }

        /// <summary>
        /// 指定された要素をコレクションの末尾へ追加する<para />
        /// このメソッドはサポートされません
        /// </summary>
        /// <param name="i_item">追加する要素</param>
        /// <exception cref="NotSupportedException"></exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void Add(CDtNavigationDisplayItemBase<TSource> i_item)
        {
            // This is a new method, not an override, so it only stops calls made through this
            // class; calls through ICollection, IList or Collection<T> still reach the base Add.
            throw new NotSupportedException(
                GetType().Name + "はAddメソッドをサポートしません。");
        }

        /// <summary>
        /// 指定された要素をコレクション内の指定されたインデックスへ挿入する<para />
        /// このメソッドはサポートされません
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void Insert(Int32 i_index, CDtNavigationDisplayItemBase<TSource> i_item)
        {
            throw new NotSupportedException(
                GetType().Name + "はInsertメソッドをサポートしません。");
        }

        /// <summary>
        /// コレクション内のある範囲の要素を別のインデックスへ移動する<para />
        /// このメソッドはサポートされません
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void Move(Int32 i_oldIndex, Int32 i_newIndex)
        {
            throw new NotSupportedException(
                GetType().Name + "はMoveメソッドをサポートしません。");
        }

        /// <summary>
        /// 指定したSource値が格納されているか確認する
        /// </summary>
        /// <param name="i_sourceItem">Source値</param>
        /// <returns>格納されていればtrue、格納されていなければfalse</returns>
        public Boolean Contains(TSource i_sourceItem)
        {
            Boolean isContain = false;
            // A match here means ComparerSource returned zero; EqualityComparerSource is not
            // consulted, so an item of equal rank that is not equal still counts as contained.
            Int32 index = getIndexOf(i_sourceItem, false);
            if (0 <= index)
            {
                isContain = true;
            }
            return isContain;
        }

        /// <summary>
        /// Value値を取得する
        /// </summary>
        /// <param name="i_sourceItem">Source値</param>
        /// <returns>TValue</returns>
        public CDtNavigationDisplayItemBase<TSource> GetDisplayItem(TSource i_sourceItem)
        {
            CDtNavigationDisplayItemBase<TSource> displayItem = null;
            // Uses the same rank-based lookup as Contains and returns null when nothing ranks
            // equal.
            Int32 index = getIndexOf(i_sourceItem, false);
            if (0 <= index)
            {
                displayItem = this[index];
            }
            return displayItem;
        }

        /// <summary>
        /// ディスプレイItem一覧をリセットする
        /// </summary>
        public void ResetDisplayItemCollection()
        {
            // Clear raises one Reset, then each item produced raises its own Add as it is inserted
            // at its sorted place.
            Clear();
            foreach (TSource sourceItem in m_source)
            {
                CDtNavigationDisplayItemBase<TSource> displayItem = requestDisplayItem(sourceItem);
                if (displayItem != null)
                {
                    // A duplicate caught by the insert search throws ArgumentException out of this
                    // loop, leaving the items added so far in place.
                    addDisplayItem(displayItem);
                }
            }
        }

        /// <summary>
        /// ディスプレイItem一覧をリセットする
        /// </summary>
        /// <param name="i_comparer">比較子</param>
        public void ResetDisplayItemCollection(IComparer<TSource> i_comparer)
        {
            // The comparer is set before rebuilding because the binary search assumes the list is
            // sorted by the current comparer; null restores Comparer<TSource>.Default.
            ComparerSource = i_comparer;
            ResetDisplayItemCollection();
        }

        /// <summary>
        /// CollectionChangedEventHandler
        /// </summary>
        /// <param name="i_sender">処理元Object</param>
        /// <param name="i_args">ハンドルされたイベントの自体の情報</param>
        private void sourceCollectionChangedEventHandler(Object i_sender, NotifyCollectionChangedEventArgs i_args)
        {
            // Move has no case here; positions come from the comparer, so a move in the source
            // changes nothing in this list.
            if (i_args == null)
            {
                return;
            }
            switch (i_args.Action)
            {
            case NotifyCollectionChangedAction.Add:
                // Each new item goes to its sorted position, not to the index the source event
                // reports.
                foreach (TSource newItem in i_args.NewItems.Cast<TSource>())
                {
                    CDtNavigationDisplayItemBase<TSource> newDisplayItem = requestDisplayItem(newItem);
                    if (newDisplayItem != null)
                    {
                        addDisplayItem(newDisplayItem);
                    }
                }
                break;

            case NotifyCollectionChangedAction.Replace:
                // OldItems and NewItems are paired by position, so the event must carry the same
                // number of each.
                for (Int32 index = 0; index < i_args.OldItems.Count; index++)
                {
                    TSource oldItem = (TSource)i_args.OldItems[index];
                    TSource newItem = (TSource)i_args.NewItems[index];
                    replaceDisplayItem(oldItem, newItem);
                }
                break;

            case NotifyCollectionChangedAction.Remove:
                // Each old item is found by comparer rank; a source item with no display item is
                // skipped.
                foreach (TSource oldItem in i_args.OldItems.Cast<TSource>())
                {
                    removeDisplayItem(oldItem);
                }
                break;

            case NotifyCollectionChangedAction.Reset:
                ResetDisplayItemCollection();
                break;
            }
        }

        /// <summary>
        /// Item生成処理を行う
        /// </summary>
        /// <param name="i_sourceItem">元データ</param>
        /// <returns>作成したDisplayItem</returns>
        private CDtNavigationDisplayItemBase<TSource> requestDisplayItem(TSource i_sourceItem)
        {
            CDtNavigationDisplayItemBase<TSource> displayItem = null;
            if (CreateDisplayItem != null)
            {
                displayItem = CreateDisplayItem(i_sourceItem);
            }
            return displayItem;
        }

        /// <summary>
        /// Itemを一覧に追加する
        /// </summary>
        /// <param name="i_displayItem">追加するItem</param>
        private void addDisplayItem(CDtNavigationDisplayItemBase<TSource> i_displayItem)
        {
            // Insert mode returns a position from 0 to Count, and Count means the item sorts after
            // everything and is appended.
            Int32 addIndex = getIndexOf(i_displayItem.SourceItem, true);
            if (Count <= addIndex)
            {
                base.Add(i_displayItem);
            }
            else
            {
                base.Insert(addIndex, i_displayItem);
            }
        }

        /// <summary>
        /// Itemを一覧から削除する
        /// </summary>
        /// <param name="i_sourceItem">削除対象Item</param>
        private void removeDisplayItem(TSource i_sourceItem)
        {
            // A result of -1 means nothing ranks equal, and the call does nothing.
            Int32 removeIndex = getIndexOf(i_sourceItem, false);
            if (0 <= removeIndex)
            {
                RemoveAt(removeIndex);
            }
        }

        /// <summary>
        /// Itemを置換する
        /// </summary>
        /// <param name="i_oldSourceItem">置換される側のSource値</param>
        /// <param name="i_newSourceItem">置換する側のSource値</param>
        private void replaceDisplayItem(TSource i_oldSourceItem, TSource i_newSourceItem)
        {
            // The new display item is made before the search, so when no old item matches, it is
            // created and then dropped.
            CDtNavigationDisplayItemBase<TSource> newDisplayItem = requestDisplayItem(i_newSourceItem);
            Int32 index = 0;
            Int32 newIndex = -1;
            for (; index < Count; index++)
            {
                // The old entry is found by a linear scan with EqualityComparerSource, not by the
                // binary search, so equality decides even among items of equal rank.
                if (EqualityComparerSource.Equals(Items[index].SourceItem, i_oldSourceItem))
                {
                    CDtNavigationDisplayItemBase<TSource> oldDisplayItem = Items[index];
                    // When Equals reports the new display item equal to the old one, the list is
                    // left unchanged.
                    if (oldDisplayItem.Equals(newDisplayItem))
                    {
                        break;
                    }
                    // Removing through Items, the inner list, raises no notification; the old item
                    // is taken out only so the search below does not see it.
                    Items.RemoveAt(index);
                    // With insert set, getIndexOf never returns a negative value;
                    // it throws if the new value duplicates an existing one, and that case is
                    // treated as having no new position.
                    try
                    {
                        newIndex = getIndexOf(i_newSourceItem, true);
                    }
                    catch (ArgumentException)
                    {
                        newIndex = -1;
                    }
                    // The old item goes back to its slot (at the end when it was last), so what
                    // follows starts from the list observers last saw. Example: with 10, 20, 30
                    // and 20 replaced by 35, the search gives 2, 20 is put back at 1 and moved to
                    // 2, and that slot then takes the item for 35.
                    Items.Insert(index, oldDisplayItem);
                    if (0 <= newIndex && newDisplayItem != null)
                    {
                        if (index != newIndex)
                        {
                            base.Move(index, newIndex);
                        }

                        // Writing through Items skips the base class's own notification, and one
                        // Replace carrying the new and old items is raised just below instead.
                        Items[newIndex] = newDisplayItem;
                        NotifyCollectionChangedEventArgs changedEventArgs = new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Replace, newDisplayItem, oldDisplayItem);
                        OnCollectionChanged(changedEventArgs);
                    }
                    else
                    {
                        // In this branch the old item is removed with notification, and a log
                        // entry is written.
                        RemoveAt(index);
                        CDtDefines.LOGGER.LogInformation("NavigationDisplayItem(Source:{0})は置き換えられずに削除されました. ", i_oldSourceItem);
                    }
                    break;
                }
            }
            return;
        }

        /// <summary>
        /// 値が格納されているインデックスを取得する。
        /// 値が存在しない場合、最後に見つかった要素を返す。
        /// 要素が存在しない場合、格納可能なインデックスを返す。
        /// </summary>
        /// <param name="i_sourceItem">元データ</param>
        /// <param name="i_isInsert">格納インデックスを取得する場合にtrue</param>
        /// <returns>インデックス</returns>
        private Int32 getIndexOf(TSource i_sourceItem, Boolean i_isInsert)
        {
            // Binary search over a list already sorted by ComparerSource: insert mode returns a
            // position from 0 to Count and may throw, search mode returns an index of equal rank
            // or -1; on an empty list the result is 0 for insert and -1 for search.
            Int32 index = -1;
            if (0 < Count)
            {
                Int32 leftIndex = 0;
                Int32 rightIndex = Count - 1;
                // 探索範囲が存在する間
                while (leftIndex < rightIndex)
                {
                    Int32 middleIndex = ((Int32)((UInt32)(leftIndex + rightIndex)) >> 1);
                    Int32 compareResult = ComparerSource.Compare(this[middleIndex].SourceItem, i_sourceItem);
                    if (0 < compareResult)
                    {
                        rightIndex = middleIndex - 1;
                    }
                    else if (compareResult < 0)
                    {
                        leftIndex = middleIndex + 1;
                    }
                    // 直接的に一致した場合
                    else
                    {
                        // On an equal rank, insert mode throws only when EqualityComparerSource
                        // also calls the items equal; otherwise the new item is placed at
                        // middleIndex, in front of the equal-ranked one.
                        if (i_isInsert && EqualityComparerSource.Equals(this[middleIndex].SourceItem, i_sourceItem))
                        {
                            throw new ArgumentException(
                                "重複する要素は格納できません",
                                "i_sourceItem");
                        }
                        else
                        {
                            index = middleIndex;
                            break;
                        }
                    }
                }

                // 完全一致するIndexが見つからない場合
                if (index < 0)
                {
                    // After the loop leftIndex is always valid and rightIndex is either leftIndex
                    // or one less, so this one comparison decides. Example: inserting 25 into 10,
                    // 20, 30 probes 20, moves leftIndex to 2, and since 30 ranks higher the result
                    // is 2.
                    Int32 compareResult = ComparerSource.Compare(this[leftIndex].SourceItem, i_sourceItem);
                    // 追加の場合
                    if (i_isInsert)
                    {
                        // leftIndexのSourceItemの方が 「大きい」場合
                        if (0 < compareResult)
                        {
                            // Otherwise the item goes right after rightIndex. Example: inserting
                            // 15 into 10, 20, 30 probes 20, sets rightIndex to 0, and since 10
                            // ranks lower the result is 1.
                            index = leftIndex;
                        }
                        // leftIndexのSourceItemの方が 「大きくない」場合
                        else
                        {
                            // rightIndexより一つ右側
                            index = rightIndex + 1;
                        }
                    }
                    // 探索の場合
                    else
                    {
                        // 等価の場合
                        if (compareResult == 0)
                        {
                            // In search mode the remaining element counts only when it ranks
                            // exactly equal; otherwise -1 is kept.
                            index = leftIndex;
                        }
                    }
                }
            }
            // そもそも要素が存在しない場合
            else if (i_isInsert)
            {
                // 0番目に格納
                index = 0;
            }
            return index;
        }
    }
}
