using System;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 自動実行履歴に記録するファイル情報
    /// </summary>
    public class CDtAutoExecutionLogFileItem
    {
        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_location">ファイルのロケーション</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_executionResult">実行結果</param>
        /// <param name="i_autoExecutionType">自動実行種別</param>
        /// <param name="i_taskStatus">タスク状態</param>
        /// <param name="i_notificationTime">通知日時</param>
        public CDtAutoExecutionLogFileItem(
            string i_location,
            string i_fileName,
            CDtAutoExecutionResult i_executionResult,
            DtAutoExecutionType i_autoExecutionType,
            DtAutoExecutionTaskStatus i_taskStatus,
            DateTime i_notificationTime)
        {
            Location = i_location;
            FileName = i_fileName;
            ExecutionResult = i_executionResult;
            // The history log keeps the type as plain text (its "Processing Type" column and the
            // AutoExecutionType element of the log file), so the enum name is stored.
            AutoExecutionType = i_autoExecutionType.ToString();
            TaskStatus = i_taskStatus;
            NotificationTime = i_notificationTime;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// ファイルのロケーション
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 実行結果
        /// </summary>
        public CDtAutoExecutionResult ExecutionResult { get; private set; }

        /// <summary>
        /// 自動実行種別（表示・保存用の文字列）
        /// </summary>
        public string AutoExecutionType { get; private set; }

        /// <summary>
        /// タスク状態
        /// </summary>
        public DtAutoExecutionTaskStatus TaskStatus { get; private set; }

        /// <summary>
        /// 通知日時
        /// </summary>
        public DateTime NotificationTime { get; private set; }

        #endregion Properties
    }
}
