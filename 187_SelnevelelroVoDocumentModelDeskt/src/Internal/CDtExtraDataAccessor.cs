/*
 * Creates one CDtExtraDataAccessObject lazily on the first GetExtraDataAccessObject call, returns
 * that same instance on later calls, and owns it: Dispose disposes it and clears the reference.
 * The usual dispose pattern is followed, with a flag that makes any second Dispose do nothing.
 */
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    /// <summary>
    /// 外部ツール Extra 制御用 各種データアクセッサクラス
    /// </summary>
    internal class CDtExtraDataAccessor : IDtExtraDataAccessObjectGetter, IDisposable
    {
        //----------------------------------------------------
        /// <summary>現在のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtExtraDataAccessor";

        //----------------------------------------------------
        #region メンバー変数
        /// <summary>Disposeメッソド 呼び出し判定用フラグ</summary>
        private bool m_disposed;

        /// <summary>外部ツール Extra 制御情報アクセッサ</summary>
        private CDtExtraDataAccessObject m_extraDataAccessObject;
        #endregion

        //----------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtExtraDataAccessor()
        {
            m_disposed = false;
            m_extraDataAccessObject = null;
        }
        #endregion

        //----------------------------------------------------
        #region IDisposable実装
        /// <summary>
        /// すべてのリソースを破棄します。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(Dispose));

                // Passing true releases the managed accessor object too. SuppressFinalize follows
                // because cleanup has already run at this point.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(Dispose));
            }
        }
        #endregion

        //----------------------------------------------------
        #region IDtExtraDataAccessObjectGetter実装
        /// <summary>
        /// 外部ツール Extra 制御情報アクセッサを取得する
        /// </summary>
        /// <returns>外部ツール Extra 制御情報アクセッサ</returns>
        public CDtExtraDataAccessObject GetExtraDataAccessObject()
        {
            // The instance is built on first request and reused after that. It stays owned by this
            // accessor, which disposes it in Dispose.
            if (m_extraDataAccessObject == null)
            {
                // 外部ツール Extra 制御情報アクセッサが生成されていない場合は生成する
                m_extraDataAccessObject = new CDtExtraDataAccessObject();
            }

            return m_extraDataAccessObject;
        }
        #endregion

        //----------------------------------------------------
        #region プロテクテッドメソッド
        /// <summary>
        /// オブジェクトによって使用されているアンマネージ リソースを解放し
        /// オプションでマネージ リソースも破棄します。
        /// </summary>
        /// <param name="i_disposing">マネージ リソースを解放する場合 true。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Dispose メソッドが呼び出されていなければ処理を行う
            if (!m_disposed)
            {
                // Only the managed accessor object is released, and only when called with true.
                // m_disposed is set either way, so any later call returns at once.
                if (i_disposing)
                {
                    // 外部ツール Extra 制御情報アクセッサが取得されている場合は破棄する
                    if (m_extraDataAccessObject != null)
                    {
                        m_extraDataAccessObject.Dispose();
                        m_extraDataAccessObject = null;
                    }
                }

                m_disposed = true;
            }
        }
        #endregion
    }
}
