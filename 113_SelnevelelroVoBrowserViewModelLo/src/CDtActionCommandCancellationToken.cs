/*
 * Combines two cancellation sources, a BackgroundWorker's pending-cancel flag and a
 * CancellationToken, into one check that worker code can poll through IsCancellationRequested.
 * Either source alone is enough to report cancellation.
 */
using System.ComponentModel;
using System.Threading;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// WebBrowserワーカースレッドキャンセル情報クラス
    /// </summary>
    public class CDtActionCommandCancellationToken
    {
        /// <summary>
        /// BackgroundWorker
        /// </summary>
        private BackgroundWorker m_worker;

        /// <summary>
        /// CancellationToken
        /// </summary>
        private CancellationToken m_cancellationToken;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtActionCommandCancellationToken()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_worker">ワーカースレッド</param>
        public CDtActionCommandCancellationToken(BackgroundWorker i_worker)
        {
            // No token is given here, so the field keeps its default token, which never reports
            // cancellation; only the worker can cancel.
            this.m_worker = i_worker;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_worker">ワーカースレッド</param>
        /// <param name="i_cancellationToken">CancellationToken</param>
        public CDtActionCommandCancellationToken(BackgroundWorker i_worker, CancellationToken i_cancellationToken)
        {
            this.m_worker = i_worker;
            this.m_cancellationToken = i_cancellationToken;
        }

        /// <summary>
        /// キャンセル要求
        /// </summary>
        public bool IsCancellationRequested
        {
            get
            {
                // A null worker, as left by the parameterless constructor, is skipped and only the
                // token is consulted.
                if (this.m_worker != null)
                {
                    if (this.m_worker.CancellationPending)
                    {
                        return true;
                    }
                }
                // The token is checked even when a worker exists, so a token cancel is seen
                // although the worker has no pending cancel.
                if (this.m_cancellationToken.IsCancellationRequested)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
