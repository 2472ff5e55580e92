/*
 * Builds a history-log entry by copying every field of a monitored-file record and adding a
 * document status and a notification time, which the caller sets after construction.
 */
using System;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着文書履歴に記録する文書情報（監視ファイル情報に状態と通知日時を加えたもの）
    /// </summary>
    public class CDtFileItemNewDoc : CDtMonitorFileItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_monitorFileItem">監視ファイル情報</param>
        public CDtFileItemNewDoc(CDtMonitorFileItem i_monitorFileItem)
        {
            // Status and NotificationTime are not set here and keep their defaults until assigned.
            // A null argument throws at this first access.
            FileName = i_monitorFileItem.FileName;
            Summary = i_monitorFileItem.Summary;
            Location = i_monitorFileItem.Location;
            Author = i_monitorFileItem.Author;
            UpdateTime = i_monitorFileItem.UpdateTime;
            IsEmphasis = i_monitorFileItem.IsEmphasis;
            IsUpdated = i_monitorFileItem.IsUpdated;
        }

        /// <summary>
        /// 文書の状態（新着／更新）
        /// </summary>
        public DocumentStatusType Status { get; set; }

        /// <summary>
        /// 通知日時
        /// </summary>
        public DateTime NotificationTime { get; set; }
    }
}
