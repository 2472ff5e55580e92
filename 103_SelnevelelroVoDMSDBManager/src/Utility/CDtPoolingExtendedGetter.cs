/*
 * Keeps a queue of requests for extended document data, processes them on one worker thread and
 * caches the results in a 300-entry ring dictionary keyed by path. A caller uses GetExtended,
 * which returns at once on a cache hit and otherwise enqueues under m_lock and blocks in
 * container.GetResult. The worker loop poolingQue calls m_peek, which is Peek after Start or
 * PeekStop after StartAutoStop. m_peek picks the first priority request, lets the subclass fill it
 * through getExtendedCore, caches it, and copies the result to every queued request for the same
 * file before notifying each one. After Stopping, new requests return immediately marked IsStop,
 * and the worker drains what is left with stoppingFunc instead of fetching.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System.Threading;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using Exception = System.Exception;
    /// <summary>
    /// 拡張情報を取得するキューを保持するクラス
    /// </summary>
    /// <typeparam name="T">対象となるオブジェクトのタイプ</typeparam>
    public abstract class CDtPoolingExtendedGetter<T>
        : CDtPooling where T : CDtExtendedInfoContainer
    {
        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private object m_lock = new object();

        /// <summary>
        /// アノテーション取得情報のキュー、リスト
        /// </summary>
        private List<T> m_que = new List<T>();

        /// <summary>
        /// アノテーションを取得したファイル情報のキャッシュ
        /// </summary>
        private CDtRingDictionary<string, T> m_cache = new CDtRingDictionary<string, T>(300);

        /// <summary>
        /// ログ出力
        /// </summary>
        private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();

        /// <summary>
        /// インスタンスが停止中かどうか
        /// </summary>
        private bool isStopping;

        /// <summary>
        /// キューの取り出し処理
        /// </summary>
        private Func<Func<T, bool>, List<T>> m_peek;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name">スレッド名</param>
        protected CDtPoolingExtendedGetter( string name )
            : base( name, -1 )
        {
            // The apartment state and the thread body are set in the constructor, before Start or
            // StartAutoStop launches the thread through startQue.
            this.SetApartmentState( ApartmentState.STA );
            this.SetAction( this.poolingQue );
        }

        /// <summary>
        /// 停止中に設定します
        /// </summary>
        public void Stopping()
        {
            // The flag is read without the lock; GetExtended checks it both before and inside the
            // lock to narrow the window in which a request could still be queued.
            this.isStopping = true;
        }

        /// <summary>
        /// コンテイナを強制停止設定に変える
        /// </summary>
        /// <param name="container">コンテイナ</param>
        /// <returns>指定したコンテイナ</returns>
        private static T changeStop( T container )
        {
            // result stop
            container.IsStop = true;
            return container;
        }

        /// <summary>
        /// 対象オブジェクトから、何らかの拡張データを取得します。<para></para>
        /// 取得できるのは、当クラスを継承したクラスによります。<para></para>
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        /// <returns>拡張データを取得した対象オブジェクト</returns>
        public T GetExtended( T container )
        {
            // IsStoping の場合、要求情報追加なしで、取得待機なし
            if ( this.isStopping ) { return changeStop( container ); }

            // 先にキャッシュ確認 ⇒ Ok
            if ( this.getCache( container ) ) { return container; }

            // IsStoping なら、キャッシュを取れなくて抜ける。
            if ( this.isStopping ) { return changeStop( container ); }

            // The cache is checked a second time under the lock because deletes caches results
            // while holding the same lock, so a result stored since the first check is found here
            // and the file is not queued twice.
            lock ( this.m_lock )
            {
                // 数秒前に、前の処理でキャッシュされる可能性がある。
                if ( this.getCache( container ) ) { return container; }

                // IsStoping なら、キャッシュを取れなくて抜ける。
                if ( this.isStopping ) { return changeStop( container ); }

                // キャッシュになく、Stoping 状態じゃないなら Request!
                this.Enqueue( container );
            }

            // 要求情報追加後は待機しリクエストの結果待ち
            container.GetResult();

            // By now deletes has copied ExtendedInfo and IsStop from the processed request into
            // this container and called Notify.
            return container;
        }

        /// <summary>
        /// 拡張データをキャッシュに設定します。
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        /// <returns>指定した対象オブジェクト</returns>
        public T SetExtended( T container )
        {
            // IsStoping は追加なし.

            if ( this.isStopping )
            {
                return changeStop( container );
            }

            // Cache writes take the same lock as the worker's deletes, so the two never update the
            // dictionary at once.
            lock ( this.m_lock )
            {
                this.setCache( container );
            }

            return container;
        }

        /// <summary>
        /// 対象オブジェクトから、何らかの拡張データを取得します。キャッシュから<para></para>
        /// 取得できるのは、当クラスを継承したクラスによります。<para></para>
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        /// <returns>キャッシュから取得できた場合は true</returns>
        private bool getCache( T container )
        {
            // キャッシュ確認 ⇒ Ok
            T cache = default( T );
            // Entries are keyed by Path; a hit still has to pass Compare before it is used.
            bool isHit = this.m_cache.TryGetValue( container.Path, out cache );
            if ( isHit )
            {
                if ( cache.Compare( container ) )
                {
                    // キャッシュにヒットし同じ状態なら、取得し通知して終了。
                    s_log.LogComment( 4, "Extend-Info is cached cache=[{0}]", cache );

                    // サムネイルが削除されている場合、再取得する。
                    if ( ( cache.ExtendedInfo.State & DtExtendedInfoState.ThumbnailDelete ) == DtExtendedInfoState.ThumbnailDelete )
                    {
                        // An entry stored without thumbnails (ThumbnailDelete) counts as a miss,
                        // so the file is queued again to get them.
                        isHit = false;
                    }
                }
                else
                {
                    s_log.LogComment( 4, "Cached Extend-Info is old. arg=[{0}]cache=[{1}]", container, cache );

                    // A path match whose Compare fails means the file changed, so the stale entry
                    // is ignored and the file is fetched again.
                    isHit = false;
                }
            }
            else
            {
                s_log.LogComment( 4, "Extend-Info is not cached. Try GetExtended.:{0}"
                   , container.Path );
            }

            // ヒットした場合は、キャッシュの拡張情報をセット
            if ( isHit )
            {
                // Only ExtendedInfo is copied from the cached entry; the caller's other fields
                // stay as they were.
                container.ExtendedInfo = cache.ExtendedInfo;
            }

            return isHit;
        }

        /// <summary>
        /// 対象オブジェクトか、文書から取得した拡張データをキャッシュに格納します。<para></para>
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        private void setCache( T container )
        {
            // キャッシュ確認 ⇒ Ok
            if ( this.m_cache.ContainsKey( container.Path ) )
            {
                // An existing path is overwritten with the newer container; a new path is added to
                // the ring dictionary.
                this.m_cache[container.Path] = container;
                s_log.LogComment( 4, " Extend-Info Update hash-table {0} ", container.Path );
            }
            else
            {
                this.m_cache.Add( container.Path, container );
                s_log.LogComment( 4, " Extend-Info Added hash-table {0} ", container.Path );
            }
        }

        /// <summary>
        /// 優先文書取得
        /// </summary>
        /// <returns>優先文書。なければ先頭の要素</returns>
        private T getFirstPriority()
        {
            lock ( this.m_lock )
            {
                T first = default( T );
                // Example: for a queue [A, B(priority), C] this returns B; for [A, C] it returns
                // A; for an empty queue it returns default(T).
                if ( 0 < this.m_que.Count )
                {
                    if ( this.m_que[0].IsFirstPriority )
                    {
                        return this.m_que[0];
                    }
                    else
                    {
                        first = this.m_que[0];
                    }
                }

                // The loop starts at 1 because index 0 was already checked above.
                for ( int i = 1; i < this.m_que.Count; i++ )
                {
                    if ( this.m_que[i].IsFirstPriority )
                    {
                        return this.m_que[i];
                    }
                }

                return first;
            }
        }

        /// <summary>
        /// 対象と同じファイルのキューを削除
        /// </summary>
        /// <param name="ele">対象オブジェクト</param>
        private void deletes( T ele )
        {
            // The result is cached inside the same lock as the removals, so a GetExtended waiting
            // on the lock either finds the cache entry or its request is already in the queue and
            // gets removed here.
            lock ( this.m_lock )
            {
                // キャッシュ事前投入
                this.setCache( ele );

                // 同じファイルをなぎ倒す！
                for ( int i = m_que.Count - 1; 0 <= i; i-- )
                {
                    // Iterating backwards keeps RemoveAt from shifting items not yet visited; the
                    // processed element is itself still in the queue and is removed by this match.
                    if ( this.m_que[i].CompareObject.Equals( ele.CompareObject ) )
                    {
                        T target = this.m_que[i];
                        this.m_que.RemoveAt( i );
                        s_log.LogComment( 11, "Dequeue item ({0}). RequestQueueCount:{1}, item:{2}"
                         , this.GetType().Name, this.m_que.Count, target );

                        // 最新状態をセット
                        target.ExtendedInfo = ele.ExtendedInfo;
                        // IsStop is propagated too, so during shutdown every duplicate request is
                        // released as stopped.
                        target.IsStop = ele.IsStop;

                        // 通知
                        target.Notify();
                    }
                }
            }
        }

        /// <summary>
        /// 最初の要素をセットし最初の要素を通知
        /// </summary>
        /// <param name="func">実行条件</param>
        /// <returns>常に null</returns>
        private List<T> Peek( Func<T, bool> func )
        {
            T first = this.getFirstPriority();

            // 実行条件 func
            if ( func.Invoke( first ) )
            {
                // 同じものはキャッシュセットして削除し通知
                this.deletes( first );

                // すべて削除終わったら待機
                lock ( this.m_lock )
                {
                    if ( this.m_que.Count == 0 )
                    {
                        // When the queue is empty the wait handle is set back, so wait() blocks until
                        // Enqueue releases it; under the lock, so an Enqueue's release is not undone.
                        this.setWait();
                    }
                }
            }

            // The return value is not used by poolingQue.
            return null;
        }

        /// <summary>
        /// 最初の要素をセットし, 通知し空にする
        /// </summary>
        /// <param name="func">実行条件</param>
        /// <returns>常に null</returns>
        private List<T> PeekStop( Func<T, bool> func )
        {
            T last = getFirstPriority();

            if ( func( last ) )
            {
                deletes( last );

                // When the last queued request has been handled, Stop ends the worker, which is
                // what lets StartAutoStop finish on its own.
                if ( 0 == this.m_que.Count )
                {
                    Stop();
                }
            }

            return null;
        }

        /// <summary>
        /// キューを処理するスレッドの処理
        /// </summary>
        /// <param name="isStop">停止判定</param>
        /// <param name="wait">待機処理</param>
        private void poolingQue( Func<bool> isStop, Func<bool> wait )
        {
            // 通常処理
            while ( wait() )
            {
                try
                {
                    // Exceptions from one pass are logged and the loop keeps running.
                    m_peek( this.getExtendedFunc );
                }
                catch ( Exception ex )
                {
                    s_log.LogErrorException( ex );
                }

                // Stoping
                if ( this.isStopping )
                {
                    // After Stopping, the normal loop ends after the current pass.
                    break;
                }
            }

            // Stoping
            if ( this.isStopping )
            {
                // The drain loop runs while wait() keeps returning true, answering queued requests
                // with stoppingFunc so that no more data is fetched.
                this.Log( "pooling stopping loop start." );

                // 終了処理
                while ( wait() )
                {
                    try
                    {
                        m_peek( this.stoppingFunc );
                    }
                    catch ( Exception ex )
                    {
                        s_log.LogErrorException( ex );
                    }
                }

                this.Log( "pooling stopping loop end." );
            }
        }

        /// <summary>
        /// 拡張データを取得します
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        /// <returns>常に true</returns>
        private bool getExtendedFunc( T container )
        {
            this.getExtendedCore( container );

            // It returns true so that Peek and PeekStop always go on to deletes, which notifies
            // every waiter for the file.
            return true; // どれも通知しないといけない
        }

        /// <summary>
        /// 対象オブジェクトを停止設定にします
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        /// <returns>常に true</returns>
        private bool stoppingFunc( T container )
        {
            changeStop( container );

            this.Log( "pooling container stop. path = " + container.Path );

            return true; // どれも通知しないといけない
        }

        /// <summary>
        /// 拡張データの取得処理
        /// </summary>
        /// <param name="container">対象オブジェクト</param>
        protected abstract void getExtendedCore( T container );

        /// <summary>
        /// 要求を追加
        /// </summary>
        /// <param name="cmd">要求文書情報</param>
        public void Enqueue( T cmd )
        {
            lock ( this.m_lock )
            {
                // 要素順は入れ替わらない
                this.m_que.Add( cmd );
                s_log.LogComment( 11, "Enqueue item ({0}). RequestQueueCount:{1}, item:{2}"
                   , this.GetType().Name, this.m_que.Count, cmd );

                // While suspended, the request is stored but the worker is not woken; Resume
                // restarts it later if requests remain.
                if ( !this.IsSuspend )
                {
                    // サスペンドでないなら WaitHandle を端折りリセットして、待機を解除する。
                    this.resetWait();
                }
            }
        }

        /// <summary>
        /// 要求の数を数えます
        /// </summary>
        /// <returns>要求の数</returns>
        public int Count()
        {
            // The count is read without the lock, so it is only a snapshot.
            return this.m_que.Count;
        }

        /// <summary>
        /// <para>スレッドを開始します</para>
        /// </summary>
        public void Start()
        {
            // m_peek must be assigned before startQue, because poolingQue calls it on every pass.
            this.m_peek = this.Peek;
            this.startQue( this.m_que );
        }

        /// <summary>
        /// <para>スレッドを開始します。(処理の終わり次第、自動で終了する)</para>
        /// </summary>
        public void StartAutoStop()
        {
            this.m_peek = this.PeekStop;
            this.startQue( this.m_que );
        }

        /// <summary>
        /// 要求が残っている場合はスレッドを開始する。
        /// </summary>
        public void Resume()
        {
            // The worker is resumed only if at least one request is still queued.
            this.Resume( 0 != this.m_que.Count );
        }

        /// <summary>
        /// キューをクリアします
        /// </summary>
        public void Clear()
        {
            if ( this.m_que != null )
            {
                lock ( this.m_lock )
                {
                    this.m_que.Clear();
                }
            }
        }

        /// <summary>
        /// キャッシュさせていただいたリングディクショナリを返す
        /// </summary>
        /// <returns>キャッシュ</returns>
        public CDtRingDictionary<string, T> GetRingDictionary()
        {
            // This returns the live cache object that the worker also updates, not a copy.
            return this.m_cache;
        }
    }
}
