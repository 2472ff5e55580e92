/*
 * Counts nested requests to restrict access to a document model that is being loaded, and exposes
 * the result both as a wait handle and as the bindable IsEnableAccess flag. DisableAccess and
 * EnableAccess act only between Activate and Suspend. The first outstanding disable resets the
 * event and clears the flag, and the last matching enable sets the event and raises the flag
 * again. WaitAccess blocks callers on the event until every disable has been undone or the timeout
 * passes. The constructor, Activate and Suspend all reset the counter and the signaled state
 * through initialize.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System;
    using System.ComponentModel;
    using System.Threading;

    /// <summary>
    /// <para>取得中のドキュメントモデルに対してアクセスする</para>
    /// <para>機能を待ち合わせるクラス。</para>
    /// </summary>
    internal class CDtDocumentModelAccessAwait : IDisposable, INotifyPropertyChanged
    {
        #region フィールド

        /// <summary>
        /// 取得中のドキュメントモデルに対してアクセスする機能を一部制限していることを通知するイベント
        /// </summary>
        private ManualResetEvent m_disabledDocumentModelAccessEvent = null;

        /// <summary>
        /// 包括管理されるリソースが解放済みか判断するフラグ
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// ドキュメントモデルの操作機能を一部制限することが可能な状態かを示すフラグ
        /// </summary>
        private bool m_isActive = false;

        /// <summary>
        /// 取得中の文書モデルに対して、アクセスする機能を一部制限処理を行う場合に、カウンタを増加させます。
        /// アクセス制限の通知側で減少処理を行えるようにアクセサーを用意する
        /// </summary>
        private int m_disableCounter = 0;

        #endregion

        #region プロパティ

        /// <summary>
        /// DocumentModelに対して「戻る」の「遅延描画＆禁止」制御直前の状態を保持します。
        /// </summary>
        private bool _isEnbaleAcess;

        /// <summary>
        /// プロパティ名
        /// </summary>
        private string PROPERTY_NAME_IS_ENABLE_ACCESS = "IsEnableAccess";

        /// <summary>
        /// ドキュメントモデルに対して「戻る」の「遅延描画＆禁止」機能を制限することが可能な
        ///  状態かを返します。
        /// </summary>
        internal bool IsEnableAccess
        {
            get
            {
                return this._isEnbaleAcess;
            }
            set
            {
                // 変更があった場合
                if (this._isEnbaleAcess != value)
                {
                    // Only a real change raises PropertyChanged, so binding targets are not
                    // notified when the same value is written again.
                    this._isEnbaleAcess = value;
                    this.OnPropertyChanged(this.PROPERTY_NAME_IS_ENABLE_ACCESS);
                }
            }
        }

        #endregion

        #region イベント

        /// <summary>
        /// プロパティ変更時イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// <see cref="CDtDocumentModelAccessAwait"/>クラスのインスタンスを初期化します。
        /// </summary>
        internal CDtDocumentModelAccessAwait()
        {
            // This prepares an already signaled event but leaves the object inactive, so Disable
            // and Enable calls are ignored until Activate.
            this.initialize();
        }

        /// <summary>
        /// 文書モデルの操作機能を一部制限する取り組みを開始します。
        /// 但し、文書モデルとの通信が開始されていることが、前提条件になります。
        /// </summary>
        public void Activate()
        {
            try
            {
                // The finally sets the active flag even if initialize throws.
                this.initialize();
            }
            finally
            {
                this.m_isActive = true;
            }
        }

        /// <summary>
        /// 文書モデルの操作機能を一部制限する取り組みを停止します。
        /// </summary>
        public void Suspend()
        {
            try
            {
                // Resetting here discards any outstanding disable count and releases every waiter
                // before the object becomes inactive.
                this.initialize();
            }
            finally
            {
                this.m_isActive = false;
            }
        }

        /// <summary>
        /// 文書モデルに対して「遅延描画」機能の制限を要求します。
        /// </summary>
        public void DisableAccess()
        {
            // 有効の場合
            if (this.m_isActive)
            {
                // For nesting, two DisableAccess calls give a counter of 2 but reset the event
                // only once. Waiters stay blocked until the counter returns to 0.
                ++this.m_disableCounter;

                // 制限が初めて登場した場合
                if (this.m_disableCounter == 1)
                {
                    // ドキュメントモデルに対して「戻る」の「遅延描画＆禁止」制御を保持
                    this.IsEnableAccess = false;

                    // 既定値の設定
                    this.m_disabledDocumentModelAccessEvent.Reset();
                }
            }
        }

        /// <summary>
        /// 文書モデルに対して「遅延描画」機能の制限を解除します。
        /// </summary>
        public void EnableAccess()
        {
            // 有効の場合
            if (this.m_isActive)
            {
                // An EnableAccess with no matching DisableAccess drops the counter to -1 and
                // throws, and the counter stays negative until the next initialize.
                --this.m_disableCounter;

                if (this.m_disableCounter < 0)
                {
                    throw new ArgumentException("DisableCounter Not Plus");
                }

                // 制限を要求する処理がすべて終了した場合
                if (this.m_disableCounter == 0)
                {
                    // WaitOne(0) tests the signaled state without blocking, so Set is called only
                    // when the event is currently reset.
                    if (!this.m_disabledDocumentModelAccessEvent.WaitOne(0))
                    {
                        this.m_disabledDocumentModelAccessEvent.Set();
                    }

                    // ドキュメントモデルに対して「戻る」の「遅延描画＆禁止」制御を保持
                    this.IsEnableAccess = true;
                }
            }
        }

        /// <summary>
        /// 文書モデルの制限終了を待ち合わせます。
        /// </summary>
        /// <param name="i_millisecondsTimeout">待ち合わせ時間(millisecond)</param>
        /// <returns>制限が終了した場合は true。指定時間が経過した場合は false。</returns>
        public bool WaitAccess(int i_millisecondsTimeout)
        {
            // When the object is inactive, or the event does not exist yet, the method returns
            // true at once without waiting.
            bool result = true;

            if (this.m_isActive)
            {
                // 制限イベント初期化前に待つことは無いが万が一を考慮して
                if (this.m_disabledDocumentModelAccessEvent != null)
                {
                    // The result is false when the timeout elapses while some disable is still
                    // outstanding.
                    result = this.m_disabledDocumentModelAccessEvent.WaitOne(i_millisecondsTimeout);
                }
            }

            return result;
        }

        /// <summary>
        /// リソースの解放を行う。包括管理リソース用のデストラクタ
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの解放を行う
        /// </summary>
        /// <param name="i_disposing">
        /// Dispose()で呼ばれたのならtrue、ファイナライザからのコールの場合はfalseを指定。
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            // The flag makes repeated Dispose calls do nothing. After disposal the object is
            // inactive, so Disable, Enable and Wait calls fall through without touching the
            // released event.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    // 制限イベントを破棄
                    if (m_disabledDocumentModelAccessEvent != null)
                    {
                        m_disabledDocumentModelAccessEvent.Close();
                        m_disabledDocumentModelAccessEvent = null;
                    }
                }

                // 活動停止
                this.m_isActive = false;
                this.m_disposed = true;
            }
        }

        /// <summary>
        /// プロパティ変更完了時に呼ばれる関数
        /// </summary>
        /// <param name="i_info">プロパティ名</param>
        protected void OnPropertyChanged(String i_info)
        {
            // The null check skips raising the event when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }

        /// <summary>
        /// 機能を初期化します。
        /// </summary>
        private void initialize()
        {
            // 発動回数を初期化
            this.m_disableCounter = 0;

            // 上層に渡す戻るボタン有効フラグの初期化
            this._isEnbaleAcess = true;

            // 制限イベントが未作成であれば
            if (this.m_disabledDocumentModelAccessEvent == null)
            {
                // The event is created signaled and reused across Activate and Suspend, and a
                // later initialize creates a new one once Dispose has cleared it. The access flag
                // above is written through the field, so resetting it raises no PropertyChanged.
                this.m_disabledDocumentModelAccessEvent = new ManualResetEvent(true);
            }

            // 非活性イベントを設定
            this.m_disabledDocumentModelAccessEvent.Set();
        }
    }
}
