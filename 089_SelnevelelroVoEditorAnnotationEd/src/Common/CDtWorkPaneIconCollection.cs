/*
 * Keeps an observable list of work pane icons built from a source sequence, sorted by
 * ComparerSource, and follows the source's Add, Remove, Replace and Reset notifications when it
 * implements INotifyCollectionChanged. Icons come from the CreateIconElement delegate and go where
 * a binary search places them, so order follows the comparer, not the source position. The
 * constructor only stores the source and subscribes; callers set CreateIconElement and call
 * ResetIconCollection to fill the list, and Dispose unsubscribes. Public Add, Insert and Move are
 * hidden by versions that throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// ワークペーンのアイコン一覧のCollection
    /// </summary>
    /// <typeparam name="TSource">元データの型</typeparam>
    internal class CDtWorkPaneIconCollection<TSource>
        : ObservableCollection<CDtWorkPaneIcon<TSource>>, IDisposable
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
        /// 元データの比較子
        /// </summary>
        private IComparer<TSource> _comparerSource;

        /// <summary>
        /// IconElement生成用Function
        /// </summary>
        internal Func<TSource, CDtWorkPaneIcon<TSource>> CreateIconElement
        {
            // Leaving this unset, or returning null from it, means that source item gets no icon;
            // Dispose sets it to null.
            get;
            set;
        }

        /// <summary>
        /// 元データの比較子
        /// </summary>
        private IComparer<TSource> ComparerSource
        {
            get
            {
                // Null falls back to Comparer<TSource>.Default; with no equality comparer in this
                // class, rank alone decides lookups and duplicates.
                return _comparerSource ?? Comparer<TSource>.Default;
            }
            set
            {
                _comparerSource = value;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtWorkPaneIconCollection()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_comparer">Sourceの比較子</param>
        /// <param name="i_source">データ元となるもの</param>
        internal CDtWorkPaneIconCollection(
            IComparer<TSource> i_comparer,
            IEnumerable<TSource> i_source)
        {
            // Only the source is required; a null comparer is replaced by the default in the
            // getter.
            if (i_source == null)
            {
                throw new ArgumentNullException("i_source");
            }

            m_disposed = false;
            ComparerSource = i_comparer;
            m_source = i_source;

            // A source without change events is read only when ResetIconCollection runs.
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
            // The static lock is shared by every instance with the same TSource and guards only
            // this disposal step.
            lock (s_lockObject)
            {
                if (!m_disposed)
                {
                    if (i_disposeManaged)
                    {
                        // Removing the handler drops the reference the source's event holds to
                        // this collection.
                        INotifyCollectionChanged sourceCollection = m_source as INotifyCollectionChanged;
                        if (sourceCollection != null)
                        {
                            sourceCollection.CollectionChanged -= sourceCollectionChangedEventHandler;
                        }

                        CreateIconElement = null;
                        ComparerSource = null;
                    }

                    // Later Dispose calls do nothing; other members do not check the flag, so
                    // after disposal a rebuild gives an empty list because no delegate is left.
                    m_disposed = true;
                }
            }
        }

        /// <summary>
        /// インデクサ
        /// </summary>
        public CDtWorkPaneIcon<TSource> this[Int32 i_index]
        {
            get
            {
                // Read-only through this type because of new; Collection<T> and IList references
                // still reach the base setter.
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
        public new void Add(CDtWorkPaneIcon<TSource> i_item)
        {
            // A new method, not an override, so calls through ICollection, IList or Collection<T>
            // still reach the base Add.
            throw new NotSupportedException(
                GetType().Name + "はAddメソッドをサポートしません。");
        }

        /// <summary>
        /// 指定された要素をコレクション内の指定されたインデックスへ挿入する<para />
        /// このメソッドはサポートされません
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void Insert(Int32 i_index, CDtWorkPaneIcon<TSource> i_item)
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
        /// IconElement一覧をリセットする
        /// </summary>
        public void ResetIconCollection()
        {
            // Clear raises one Reset, then each icon raises its own Add as it is inserted; an
            // equal rank met by the search throws ArgumentException and stops the rebuild partway.
            Clear();
            foreach (TSource sourceItem in m_source)
            {
                CDtWorkPaneIcon<TSource> iconElement = requestCreateIcon(sourceItem);
                if (iconElement != null)
                {
                    addDisplayItem(iconElement);
                }
            }
        }

        /// <summary>
        /// CollectionChangedEventHandler
        /// </summary>
        /// <param name="i_sender">処理元Object</param>
        /// <param name="i_args">ハンドルされたイベントの自体の情報</param>
        private void sourceCollectionChangedEventHandler(Object i_sender, NotifyCollectionChangedEventArgs i_args)
        {
            if (i_args == null)
            {
                return;
            }

            // Move has no case, since icon positions depend only on the comparer.
            switch (i_args.Action)
            {
            case NotifyCollectionChangedAction.Add:
                foreach (TSource newItem in i_args.NewItems.Cast<TSource>())
                {
                    CDtWorkPaneIcon<TSource> newIconElement = requestCreateIcon(newItem);
                    if (newIconElement != null)
                    {
                        addDisplayItem(newIconElement);
                    }
                }
                break;

            case NotifyCollectionChangedAction.Replace:
                // OldItems and NewItems are paired by index, so both must hold the same number of
                // items.
                for (Int32 index = 0; index < i_args.OldItems.Count; index++)
                {
                    TSource oldItem = (TSource)i_args.OldItems[index];
                    TSource newItem = (TSource)i_args.NewItems[index];
                    // A replace is a remove followed by an add, so observers see two notifications
                    // per pair instead of one Replace, and the icon may land at another position;
                    // if the delegate returns null for the new item, the old icon is simply
                    // removed.
                    removeIconElement(oldItem);

                    CDtWorkPaneIcon<TSource> newIconElement = requestCreateIcon(newItem);
                    if (newIconElement != null)
                    {
                        addDisplayItem(newIconElement);
                    }
                }
                break;

            case NotifyCollectionChangedAction.Remove:
                foreach (TSource oldItem in i_args.OldItems.Cast<TSource>())
                {
                    // Each icon is found by comparer rank; a source item without an icon is
                    // skipped.
                    removeIconElement(oldItem);
                }
                break;

            case NotifyCollectionChangedAction.Reset:
                ResetIconCollection();
                break;
            }
        }

        /// <summary>
        /// Icon生成処理を行う
        /// </summary>
        /// <param name="i_sourceItem">元データ</param>
        /// <returns>作成したIconElement</returns>
        private CDtWorkPaneIcon<TSource> requestCreateIcon(TSource i_sourceItem)
        {
            CDtWorkPaneIcon<TSource> iconElement = null;
            if (CreateIconElement != null)
            {
                // Every rebuild calls the delegate again for each source item; earlier icons were
                // dropped by Clear, not reused.
                iconElement = CreateIconElement(i_sourceItem);
            }
            return iconElement;
        }

        /// <summary>
        /// アイコンを表示する
        /// </summary>
        /// <param name="i_iconElement">アイコン</param>
        private void addDisplayItem(CDtWorkPaneIcon<TSource> i_iconElement)
        {
            // Insert mode gives a position from 0 to Count, and Count means append; the search can
            // throw ArgumentException on an equal rank.
            Int32 addIndex = getIndexOf(i_iconElement.SourceItem, true);
            if (Count <= addIndex)
            {
                base.Add(i_iconElement);
            }
            else
            {
                base.Insert(addIndex, i_iconElement);
            }
        }

        /// <summary>
        /// IconElementを削除する
        /// </summary>
        /// <param name="i_sourceItem">削除対象Icon</param>
        private void removeIconElement(TSource i_sourceItem)
        {
            // A result of -1 means nothing ranks equal, and the call does nothing.
            Int32 removeIndex = getIndexOf(i_sourceItem, false);
            if (0 <= removeIndex)
            {
                RemoveAt(removeIndex);
            }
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
            // position from 0 to Count, search mode an index of equal rank or -1.
            Int32 index = -1;
            if (0 < Count)
            {
                Int32 leftIndex = 0;
                Int32 rightIndex = Count - 1;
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
                    else
                    {
                        // Any equal rank at the probed midpoint throws in insert mode, even when
                        // the two source items differ; search mode returns that index.
                        if (i_isInsert)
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
                // 値が無い場合の対応
                if (index < 0)
                {
                    // After the loop leftIndex is valid and rightIndex is leftIndex or one less,
                    // so one comparison decides. Example: inserting 10 into 5, 15 probes 5, moves
                    // leftIndex to 1, and since 15 ranks higher the result is 1.
                    Int32 compareResult = ComparerSource.Compare(this[leftIndex].SourceItem, i_sourceItem);
                    if (i_isInsert)
                    {
                        if (0 < compareResult)
                        {
                            index = leftIndex;
                        }
                        else
                        {
                            // Example: inserting 20 into 5, 15 ends on 15, which ranks lower, so
                            // the result is 2 and the icon is appended.
                            index = rightIndex + 1;
                        }
                    }
                    else
                    {
                        if (compareResult == 0)
                        {
                            // In search mode only an exact rank match counts; otherwise -1 is
                            // kept.
                            index = leftIndex;
                        }
                    }
                }
            }
            else if (i_isInsert)
            {
                // On an empty list the first icon goes to 0, while search mode returns -1.
                index = 0;
            }
            return index;
        }
    }
}
