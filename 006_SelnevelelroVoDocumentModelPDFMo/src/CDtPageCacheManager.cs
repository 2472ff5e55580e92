/*
 * Keeps page access objects alive in a dictionary keyed by page ID and renumbers them when pages
 * are deleted or moved, so each key and its item's own PageID stay in step. The Keys list is
 * rebuilt from the items' PageIDs on the first read after _isUpdateKeys is set by a change.
 * DeleteCache and MoveCache build a fresh dictionary and swap it in instead of editing keys in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// プログラムから一時的にページを開放しないように管理するキャッシングオブジェクトを管理するクラスです。
    /// </summary>
    internal class CDtPageCacheManager
    {
        /// <summary>
        /// ページのキャッシュを管理する辞書オブジェクト
        /// </summary>
        private IDictionary<int, CDtDALVINIAPageAccess> m_dalviniaPageAccessCache;

        /// <summary>
        /// キーの値を再取得する必要があるかを表す値
        /// </summary>
        private bool _isUpdateKeys;
        /// <summary>
        /// キー値のキャッシュ
        /// </summary>
        private ICollection<int> _keys;

        /// <summary>
        /// 辞書が保持しているキーの値を取得します。
        /// 
        /// 再取得が必要な場合のみ作り直し、それ以外は_keysキャッシュを返します。
        /// 
        /// </summary>
        public ICollection<int> Keys
        {
            get
            {
                // Keys returns the cached list object itself, so a caller holds a snapshot that
                // the next change replaces rather than updates.
                if (_isUpdateKeys)
                {
                    _keys = createPageIDCollection();
                    _isUpdateKeys=false;
                }
                return this._keys;
            }
        }

        /// <summary>
        /// クラスの新規インスタンスを初期化します。
        /// </summary>
        internal CDtPageCacheManager()
        {
            this.m_dalviniaPageAccessCache = new Dictionary<int, CDtDALVINIAPageAccess>();
            // true makes the first Keys read build the list.
            this._isUpdateKeys = true;
        }

        /// <summary>
        /// 指定したページIDのキャッシュされているインスタンスを参照します
        /// </summary>
        /// <param name="i_pageID">ページID</param>
        /// <returns>キャッシュされたインスタンス</returns>
        internal CDtDALVINIAPageAccess this[int i_pageID]
        {
            get
            {
                CDtDALVINIAPageAccess result = null;
                    if (!this.m_dalviniaPageAccessCache.TryGetValue(i_pageID, out result))
                    {
                        throw new KeyNotFoundException("キー値が存在しません");
                    }

                return result;
            }
            set
            {
                // The key must equal value.PageID; a null value throws NullReferenceException
                // here.
                if (i_pageID != value.PageID)
                {
                    throw new ArgumentException("i_pageIDがページキャッシュインスタンスのPageIDと一致しません");
                }

                    // Only adding a new ID marks the keys stale; replacing an existing entry keeps
                    // the same key set.
                    if (!this.m_dalviniaPageAccessCache.ContainsKey(i_pageID))
                    {
                        this.m_dalviniaPageAccessCache.Add(i_pageID, value);
                        this._isUpdateKeys = true;
                    }
                    else
                    {
                        this.m_dalviniaPageAccessCache[i_pageID] = value;
                    }
            }
        }

        /// <summary>
        /// 管理オブジェクトが指定したページIDのキャッシュを持っているか判定します。
        /// </summary>
        /// <param name="i_pageID">ページID</param>
        /// <returns>持っている場合:真  持っていない場合:偽</returns>
        internal bool ContainsKey(int i_pageID)
        {
                return this.m_dalviniaPageAccessCache.ContainsKey(i_pageID);
        }

        /// <summary>
        /// 管理オブジェクトが保持しているキャッシュを削除します。
        /// </summary>
        internal void Clear()
        {
                this.m_dalviniaPageAccessCache.Clear();
                // Reading Keys here may rebuild it from the now-empty dictionary, and the returned
                // list is then emptied, so a caller holding that list sees it cleared.
                this.Keys.Clear();
                this._isUpdateKeys = true;
        }

        /// <summary>
        /// 指定したページIDのキャッシュを削除します。
        /// </summary>
        /// <param name="i_pageID">指定したいページID</param>
        internal void DeleteCache(int i_pageID)
        {
            // An unknown ID is ignored and every other ID stays as it is.
            if (!ContainsKey(i_pageID))
            {
                return;
            }

            IDictionary<int, CDtDALVINIAPageAccess> temp = new Dictionary<int, CDtDALVINIAPageAccess>(this.m_dalviniaPageAccessCache.Count);
            foreach (KeyValuePair<int, CDtDALVINIAPageAccess> keyValue in this.m_dalviniaPageAccessCache)
            {
                CDtDALVINIAPageAccess item = keyValue.Value;
                int key = -1;

                // 対象外であれば何もせずに格納する
                if (item.PageID != i_pageID)
                {
                    // ページID番号更新（移動対象への挿入）
                    if (item.PageID > i_pageID)
                    {
                        // Pages after the deleted one shift down by one, in the item itself as
                        // well as the key: deleting 2 from {0,1,2,3} gives {0,1,2}, the old 3
                        // becoming 2, and the deleted entry is dropped.
                        --item.PageID;
                        key = item.PageID;
                    }
                    else
                    {
                        key = item.PageID;
                    }

                    // ページキャッシュ生成（張替え）
                    temp.Add(key, item);   
                }
            }

            this.m_dalviniaPageAccessCache.Clear();
            this.m_dalviniaPageAccessCache = temp;
            temp = null;
            this._isUpdateKeys = true;
        }

        /// <summary>
        /// 指定のキャッシュを指定の場所に移動して退避して、
        /// 指定されたページのページキャッシュの位置を数値加減算し位置調整します。
        /// </summary>
        /// <param name="i_sorceCachePageID">指定のキャッシュ</param>
        /// <param name="i_destCachePageID">指定の場所</param>
        internal void MoveCache(int i_sorceCachePageID, int i_destCachePageID)
        {
            // The destination names the page the moved one should follow, hence +1: MoveCache(3,
            // 0) moves ID 3 to 1. A source equal to the adjusted destination returns with nothing
            // changed.
            int destCachePageID = i_destCachePageID + 1;


            if (i_sorceCachePageID == destCachePageID)
            {
                return;
            }

            IDictionary<int, CDtDALVINIAPageAccess> temp = new Dictionary<int, CDtDALVINIAPageAccess>(this.m_dalviniaPageAccessCache.Count);

            // 移動対象ページが後ろのページに移動するか前のページに移動するか判定
            bool isBackMove = destCachePageID >= i_sorceCachePageID;

            foreach (KeyValuePair<int, CDtDALVINIAPageAccess> keyValue in this.m_dalviniaPageAccessCache)
            {
                CDtDALVINIAPageAccess item = keyValue.Value;
                int key = item.PageID;

                if (!isBackMove)
                {
                    // 前に移動
                    if ((destCachePageID <= key) && (key < i_sorceCachePageID))
                    {
                        // Moving forward, source 3 to destination 1: IDs 1 and 2 become 2 and 3,
                        // and 3 becomes 1; IDs outside that range keep theirs.
                        ++key;
                    }
                    else if (key == i_sorceCachePageID)
                    {
                        key = destCachePageID;
                    }
                }
                else
                {
                    // 後ろへ移動
                    if ((i_sorceCachePageID < key) && (key <= destCachePageID))
                    {
                        // Moving back, MoveCache(1, 2) gives destination 3: IDs 2 and 3 become 1
                        // and 2, and 1 becomes 3.
                        --key;
                    }
                    else if (key == i_sorceCachePageID)
                    {
                        key = destCachePageID;
                    }
                }

                // ページキャッシュ生成（張替え）
                item.PageID = key;
                // The item's PageID is rewritten to its new key, keeping keys and item IDs in
                // agreement.
                temp.Add(key, item);
            }

            this.m_dalviniaPageAccessCache.Clear();
            this.m_dalviniaPageAccessCache = temp;
            temp = null;
            this._isUpdateKeys = true;
        }

        /// <summary>
        /// 全ページキャッシュからページIDを取得し、コレクションを作成し返します。　<br />
        /// </summary>
        /// <returns>ページID格納コレクション</returns>
        private ICollection<int> createPageIDCollection()
        {
            ICollection<int> result = new List<int>();
                foreach (KeyValuePair<int, CDtDALVINIAPageAccess> pair in this.m_dalviniaPageAccessCache)
                {
                    CDtDALVINIAPageAccess item = pair.Value;
                    // IDs are taken from each item's PageID rather than from the dictionary key.
                    result.Add(item.PageID);
                }

            return result;
        }
    }
}
