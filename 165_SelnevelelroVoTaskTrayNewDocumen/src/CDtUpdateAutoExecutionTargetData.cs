/*
 * Describes one change to the watched-folder list, as added to result lists by
 * CDtAutoExecutionFolderHandler. It copies the target's cabinet path, folder path, type and
 * suspended state, holds the settings for its action, and records the kind of change in
 * UpdateTargetStatus. The two constructors differ only in whether print settings or PDF settings
 * are passed to the base constructor.
 */
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 更新対象フォルダ情報
    /// </summary>
    public class CDtUpdateAutoExecutionTargetData : CDtAutoExecutionTarget
    {
        /// <summary>
        /// アップデート情報
        /// </summary>
        public DtUpdateAutoExecutionTargetStatus UpdateTargetStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_autoExecutionTarget">追加された新着文書取り込み監視対象</param>
        /// <param name="i_updateTargetStatus">追加された新着文書取り込み監視対象のステータス</param>
        /// <param name="i_printSettings">印刷時の設定</param>
        public CDtUpdateAutoExecutionTargetData(
            CDtAutoExecutionTarget i_autoExecutionTarget, 
            DtUpdateAutoExecutionTargetStatus i_updateTargetStatus,
            CDtAutoExecutionPrintSettings i_printSettings)
            : base((i_autoExecutionTarget == null) ? string.Empty : i_autoExecutionTarget.CabinetPath,
                    (i_autoExecutionTarget == null) ? string.Empty : i_autoExecutionTarget.FolderPath,
                    (i_autoExecutionTarget == null) ? DtAutoExecutionType.None : i_autoExecutionTarget.AutoExecutionType,
                    (i_autoExecutionTarget == null) ? true : i_autoExecutionTarget.IsSuspended,
                    (i_autoExecutionTarget == null) ? null : i_printSettings)
        {
            // When i_autoExecutionTarget is null, the base receives empty paths, type None,
            // suspended true and null settings, so the settings argument is ignored; the status is
            // still recorded.
            this.UpdateTargetStatus = i_updateTargetStatus;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_autoExecutionTarget">追加された新着文書取り込み監視対象</param>
        /// <param name="i_updateTargetStatus">追加された新着文書取り込み監視対象のステータス</param>
        /// <param name="i_convertPdfSettings">PDFファイル生成時の設定</param>
        public CDtUpdateAutoExecutionTargetData(
            CDtAutoExecutionTarget i_autoExecutionTarget, 
            DtUpdateAutoExecutionTargetStatus i_updateTargetStatus,
            CDtAutoExecutionConvertPdfSettings i_convertPdfSettings)
            : base((i_autoExecutionTarget == null) ? string.Empty : i_autoExecutionTarget.CabinetPath,
                    (i_autoExecutionTarget == null) ? string.Empty : i_autoExecutionTarget.FolderPath,
                    (i_autoExecutionTarget == null) ? DtAutoExecutionType.None : i_autoExecutionTarget.AutoExecutionType,
                    (i_autoExecutionTarget == null) ? true : i_autoExecutionTarget.IsSuspended,
                    (i_autoExecutionTarget == null) ? null : i_convertPdfSettings)
        {
            // Same null fallback as the print overload; here the PDF settings are the ones passed
            // to the base.
            this.UpdateTargetStatus = i_updateTargetStatus;
        }
    }
}
