/*
 * Owns one background notifier and exposes a single call that asks it to send an update to the hot
 * folder. The constructor passes the caller's DoWork handler to the notifier, so the work done on
 * each update comes from outside this class. UpdateHotFolder works only before Dispose, because
 * disposal releases the notifier and clears the reference to it.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Security;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// ホットフォルダ起動コントローラ。
    /// </summary>
    public class CDtHotFolderController : IDisposable
    {
        /// <summary>
        /// 通知クライアント
        /// </summary>
        private CDtHotFolderProcessCommunicater m_processCommunicater = null;

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="i_doWorkSendMessage">backgroundWorkerのDoWork</param>
        public CDtHotFolderController(System.ComponentModel.DoWorkEventHandler i_doWorkSendMessage)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));

            // クライアント初期化
            this.m_processCommunicater = new CDtHotFolderProcessCommunicater(i_doWorkSendMessage);

            CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
        }

        #region IDisposableメンバー

        /// <summary>
        /// Disposeが呼ばれたかどうか
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtHotFolderController()
        {
            // ファイナライザからの呼び出し
            this.Dispose(false);
        }

        /// <summary>
        /// Diposeメソッド
        /// </summary>
        public void Dispose()
        {
            // ユーザコードからの呼び出し
            this.Dispose(true);

            // GCにファイナライズしないよう通知する
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// クリーンアップ処理
        /// 
        /// Disposeパターン
        /// </summary>
        /// <param name="disposing">Disposeから呼ばれた場合true</param>
        protected virtual void Dispose(bool disposing)
        {
            // 二重に開放しないように
            if (!this.m_disposed)
            {
                // The null check lets Dispose run after a constructor that failed before assigning
                // the notifier; the m_disposed flag stops a second call from disposing it twice.
                if (this.m_processCommunicater != null)
                {
                    // 通知クライアントの開放処理
                    this.m_processCommunicater.Dispose();
                    // Because the reference is cleared, a later UpdateHotFolder call fails with a
                    // NullReferenceException instead of reaching a disposed worker.
                    this.m_processCommunicater = null;
                }

                // 開放済みとする
                this.m_disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// ホットフォルダに更新通知を行う。
        /// </summary>
        [SecurityCritical]
        public void UpdateHotFolder()
        {
            // The request returns at once and the work runs on the notifier's background worker;
            // the try/finally only makes sure the end-of-function log entry is written even if the
            // call throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateHotFolder"));

                // 更新通知
                this.m_processCommunicater.UpdateRequest();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateHotFolder"));
            }
        }
    }
}
