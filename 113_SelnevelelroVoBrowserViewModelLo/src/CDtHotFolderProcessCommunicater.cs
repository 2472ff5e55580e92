/*
 * Runs a caller-supplied DoWork handler on a BackgroundWorker each time an update is requested.
 * The worker is created once in the constructor and reused, so at most one run is active at a
 * time. Requests that arrive while it is busy are dropped, not queued. Dispose releases the worker
 * once, guarded by a flag.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.ComponentModel;
    using System.Security;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// ホットフォルダへの通知をバックグラウンドで行うクラス
    /// </summary>
    public class CDtHotFolderProcessCommunicater : IDisposable
    {
        /// <summary>
        /// Backgroundworker
        /// </summary>
        private BackgroundWorker m_backgroundWorker = null;

        /// <summary>
        /// コンストラクタ
        /// DoWorkを外部依存とするように変更
        /// </summary>
        /// <param name="i_doWorkSendMessage">DoWork</param>
        public CDtHotFolderProcessCommunicater(System.ComponentModel.DoWorkEventHandler i_doWorkSendMessage)
        {
            CDtDefines.Logger.LogFunctionStart(
                this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));

            // The worker must exist before any UpdateRequest, because that method and Dispose use
            // the field without a null check.
            this.initializeBackgroundWorker(i_doWorkSendMessage);

            CDtDefines.Logger.LogFunctionEnd(
                this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
        }

        #region IDisposable メンバ

        /// <summary>
        /// Disposeが呼ばれたかどうか
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtHotFolderProcessCommunicater()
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
                // BackgroundWorkerの開放処理
                this.m_backgroundWorker.Dispose();

                // 開放済みとする
                this.m_disposed = true;

            }
        }

        #endregion

        /// <summary>
        /// 非同期通知リクエスト
        /// </summary>
        [SecurityCritical]
        public void UpdateRequest()
        {
            // RunWorkerAsync throws InvalidOperationException when the worker is already running.
            // The IsBusy test avoids this in the normal case, and the catch logs the exception if
            // the state changes between the test and the call.
            try
            {
                // 実行中でない場合のみ実施
                if (this.m_backgroundWorker.IsBusy)
                {
                    // A request made during a run is discarded, not queued: three calls while one
                    // run is active start no further runs.
                    return;
                }
                else
                {
                    ////処理開始
                    this.m_backgroundWorker.RunWorkerAsync();
                }
            }
            catch (System.InvalidOperationException exception)
            {
                // ハンドルされないエラーはログを出力する
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// BackgroundWorkerを初期化する。
        /// </summary>
        /// <param name="i_doWorkSendMessage">BackgroundWorker.DoWork</param>
        private void initializeBackgroundWorker(System.ComponentModel.DoWorkEventHandler i_doWorkSendMessage)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("initializeBackgroundWorker"));

                // Only DoWork is wired here and no progress or completion handlers are attached,
                // so this class never sees a result or exception from the handler.
                this.m_backgroundWorker = new System.ComponentModel.BackgroundWorker();
                // The handler is added once, so each RunWorkerAsync call invokes it exactly once
                // on a thread-pool thread, with a null argument.
                this.m_backgroundWorker.DoWork += i_doWorkSendMessage;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("initializeBackgroundWorker"));
            }
        }
    }
}
