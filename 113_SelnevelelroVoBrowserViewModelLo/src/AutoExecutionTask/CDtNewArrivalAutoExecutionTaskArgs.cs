/*
 * Carries one arrival notification to CDtAutoExecutionTaskManager, which picks the task class from
 * TaskType. Each constructor fixes TaskType together with the single settings object that matches
 * it, so ConvertPdfSettings is null for a print task and PrintSettings is null for a PDF task. The
 * setters are private, so these values do not change after construction. The two constructors
 * differ only in the type of the settings parameter, so passing a null literal as settings needs a
 * cast to choose one.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// 自動実行対象の到着時における自動実行とタスク情報。
    /// </summary>
    public class CDtNewArrivalAutoExecutionTaskArgs
    {
        /// <summary>
        /// 自動実行のタイプ。
        /// </summary>
        public DtAutoExecutionType TaskType { get; private set; }

        /// <summary>
        /// 自動実行対象アイテム。
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtItem TargetItem { get; private set; }

        /// <summary>
        /// PDF変換設定パラメータ
        /// </summary>
        public CDtAutoExecutionConvertPdfSettings ConvertPdfSettings { get; private set; }

        /// <summary>
        /// 印刷設定パラメータ
        /// </summary>
        public CDtAutoExecutionPrintSettings PrintSettings { get; private set; }

        /// <summary>
        /// PDF変換設定パラメータを使用するためのコンストラクタ。
        /// </summary>
        /// <param name="i_convertToPdfTargetItem">PDF変換自動実行対象アイテム。</param>
        /// <param name="i_convertPdfSettings">PDF変換設定パラメータ。</param>
        [System.CLSCompliant(false)]
        public CDtNewArrivalAutoExecutionTaskArgs(CDtItem i_convertToPdfTargetItem, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings)
        {
            // Only this constructor sets ConvertPdfSettings; PrintSettings stays null.
            TaskType = DtAutoExecutionType.ConvertPdf;
            TargetItem = i_convertToPdfTargetItem;
            ConvertPdfSettings = i_convertPdfSettings;
        }

        /// <summary>
        /// 印刷設定パラメータを使用するためのコンストラクタ。
        /// </summary>
        /// <param name="i_printTargetItem">印刷自動実行対象アイテム。</param>
        /// <param name="i_printSettings">印刷設定パラメータ。</param>
        [System.CLSCompliant(false)]
        public CDtNewArrivalAutoExecutionTaskArgs(CDtItem i_printTargetItem, CDtAutoExecutionPrintSettings i_printSettings)
        {
            // Only this constructor sets PrintSettings; ConvertPdfSettings stays null.
            TaskType = DtAutoExecutionType.Print;
            TargetItem = i_printTargetItem;
            PrintSettings = i_printSettings;
        }
    }
}
