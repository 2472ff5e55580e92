/*
 * Keeps a bounded key/value cache that evicts the least recently used key once it holds more than
 * the configured maximum. A Dictionary holds the values and a List holds the keys in use order,
 * oldest at index 0 and newest last. Every member except Count takes the same lock, so both
 * collections change together. Adds and new-key indexer sets append to the list and then trim one
 * entry from the front. TryGetValue and the indexer getter move a hit key to the end, and
 * ClearCache removes string keys by path prefix.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>リングバッファ付き Dictionary</summary>
    public class CDtRingDictionary<TKey, TValue>
    {
        /// <summary>Dictionary</summary>
        private Dictionary<TKey, TValue> m_dic;

        /// <summary>KeyList</summary>
        private List<TKey> m_list;

        /// <summary>最大件数</summary>
        private int m_max;

        /// <summary>lock</summary>
        private object m_lock = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="max">最大件数</param>
        public CDtRingDictionary(int max)
        {
            // The capacities below are max + 1, so Int32.MaxValue is rejected before that sum
            // overflows. A max of 0 makes every entry get evicted straight after it is added.
            if (max == Int32.MaxValue)
            {
                throw new OverflowException();
            }
            this.m_dic = new Dictionary<TKey, TValue>(max + 1);
            this.m_list = new List<TKey>(max + 1);
            this.m_max = max;
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">値</param>
        public void Add(TKey key, TValue value)
        {
            lock (this.m_lock)
            {
                // Dictionary.Add throws on a duplicate key before the list is touched, so a failed
                // add leaves both collections unchanged.
                this.m_dic.Add(key, value);
                this.m_list.Add(key);
                // Example with max 2: adding a, b, c gives list [a, b, c]; since 2 < 3, a is
                // dropped from both collections, leaving [b, c].
                this.limit();
            }
        }

        /// <summary>
        /// 存在確認
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns></returns>
        public bool ContainsKey(TKey key)
        {
            lock (this.m_lock)
            {
                return this.m_dic.ContainsKey(key);
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>キーが存在するならtrue, そうでないならfalse</returns>
        public bool Remove(TKey key)
        {
            lock (this.m_lock)
            {
                bool ret = this.m_dic.Remove(key);
                if (ret)
                {
                    // List.Remove is a linear search, and it only runs when the key was actually
                    // present.
                    this.m_list.Remove(key);
                }
                return ret;
            }
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">値</param>
        /// <returns>成功したらtrue, 失敗したらfalse</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (this.m_lock)
            {
                value = default(TValue);
                bool ret = this.m_dic.TryGetValue(key, out value);
                if (ret)
                {
                    // Only a hit counts as use; a miss leaves the order unchanged.
                    this.removeAdd(key);
                }
                return ret;
            }
        }

        /// <summary>
        /// 取得/設定
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns></returns>
        public TValue this[TKey key]
        {
            get
            {
                lock (this.m_lock)
                {
                    // The indexer throws KeyNotFoundException for a missing key before removeAdd
                    // runs, so the order is left intact.
                    TValue ret = this.m_dic[key];
                    this.removeAdd(key);
                    return ret;
                }
            }
            set
            {
                lock (this.m_lock)
                {
                    // Overwriting an existing key keeps its list position, so a set does not count
                    // as use. Only a new key is appended, and it may then push out the oldest.
                    if (!this.m_dic.ContainsKey(key))
                    {
                        this.m_list.Add(key);
                    }
                    this.m_dic[key] = value;
                    this.limit();
                }
            }
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            lock (this.m_lock)
            {
                this.m_dic.Clear();
                this.m_list.Clear();
            }
        }

        /// <summary>
        /// 要素数
        /// </summary>
        public int Count
        {
            // After any add or set this is at most max, because limit runs after each one.
            get { return this.m_dic.Count; }
        }

        /// <summary>値のコピー取得</summary>
        public TValue[] GetCopyValues()
        {
            lock (this.m_lock)
            {
                TValue[] copy = new TValue[this.m_dic.Count];
                // Values come out in the dictionary's enumeration order, not in use order.
                this.m_dic.Values.CopyTo(copy, 0);
                return copy;
            }
        }

        /// <summary>
        /// 制限処理
        /// </summary>
        private void limit()
        {
            // One removal is enough because every caller adds at most one key before calling here.
            if (m_max < this.m_list.Count)
            {
                this.m_dic.Remove(this.m_list[0]);
                this.m_list.RemoveAt(0);
            }
        }

        /// <summary>
        /// 取得系の操作を行ったキーを一番最後に持ってくる
        /// </summary>
        /// <param name="key">キー</param>
        private void removeAdd(TKey key)
        {
            // Example: with list [a, b, c], a read of a gives [b, c, a], while a read of c leaves
            // the list as it is.
            if (this.m_list.IndexOf(key) != this.m_list.Count - 1)
            {
                this.m_list.Remove(key);
                this.m_list.Add(key);
            }
        }

        /// <summary>
        /// ディクショナリ取得
        /// </summary>
        public IDictionary<TKey, TValue> GetDictionary()
        {
            if (this.m_dic != null)
            {
                // 内部のdicオブジェクトをそのまま返さず、コピーを返す
                lock (this.m_lock)
                {
                    // This is a shallow copy: callers can change it without affecting the cache,
                    // but the value objects themselves are shared.
                    return new Dictionary<TKey, TValue>(this.m_dic);
                }
            }
            return null;
        }

        /// <summary>
        /// キャッシュクリア
        /// </summary>
        public void ClearCache(string i_libraryPath)
        {
            // A null or empty prefix does nothing, rather than matching and clearing every string
            // key.
            if (string.IsNullOrEmpty(i_libraryPath))
            {
                return;
            }
            lock (this.m_lock)
            {
                // The loop runs over a copy, so removing from m_dic inside it does not break
                // enumeration. GetDictionary takes the same lock again, which Monitor allows for
                // the owning thread.
                foreach (var key in this.GetDictionary().Keys)
                {
                    var path = key as string;
                    // Non-string keys become null here and are skipped. Matching is a plain
                    // case-insensitive prefix test, so "C:\Lib" also matches "c:\library\x.pdf".
                    if (!(string.IsNullOrEmpty(path)) && path.StartsWith(i_libraryPath, StringComparison.OrdinalIgnoreCase))
                    {
                        this.m_dic.Remove(key);
                        this.m_list.Remove(key);
                    }
                }
            }
        }
    }
}
