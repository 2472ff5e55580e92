/*
 * Carries the jobs imported from the fax send history to event handlers. Jobs stays null until the
 * internal SetJobs assigns the list after construction.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Fax送信履歴から取り込んだジョブを通知するイベント引数です。
    /// </summary>
    public class CDtImportEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// 取り込んだジョブ情報のリストを取得します。
        /// </summary>
        public IList<CDtFaxSendJobInfo> Jobs { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// 取り込んだジョブ情報のリストを設定します。
        /// </summary>
        /// <param name="i_jobs">ジョブ情報のリスト</param>
        internal void SetJobs(IList<CDtFaxSendJobInfo> i_jobs)
        {
            // Keeps the reference as given, so a null or empty list passes through unchanged.
            this.Jobs = i_jobs;
        }
        #endregion
    }
}
