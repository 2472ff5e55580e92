/*
 * Holds the record for one tracked file: its name, full Location, task status and execution
 * result. The folder list writes these to XML and reads them back, and the handler matches items
 * by FileName or by Location, ignoring case.
 */
namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// AEファイル情報クラスを定義します。
    /// </summary>
    public class CDtAutoExecutionFileItem
    {
        /// <summary>
        /// ファイル名。<br/>
        /// </summary>
        public string FileName 
        {
            get;
            set;
        }
        /// <summary>
        /// ロケーション。<br/>
        /// </summary>
        public string Location
        {
            get;
            set;
        }
        /// <summary>
        /// AE抽出状況。<br/>
        /// </summary>
        public DtAutoExecutionTaskStatus AutoExecutionTaskStatus
        {
            get;
            set;
        }
        /// <summary>
        /// AE実行結果。<br/>
        /// </summary>
        public CDtAutoExecutionResult ExecutionResult
        {
            // Copied field by field on status updates, so it needs to be non-null before a save
            // can write the item.
            get;
            set;
        }
    }
}
