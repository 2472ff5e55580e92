/*
 * Holds one file item's outcome: when it ran, a detail text and a saved path. The handler copies
 * these into the stored result, and the folder list writes them under ExecutionResult.
 */
using System;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// AE抽出結果クラスを定義します。
    /// </summary>
    public class CDtAutoExecutionResult
    {
        /// <summary>
        /// コンストラクタクラス。
        /// </summary>
        public CDtAutoExecutionResult()
        {
            // A save writes these defaults unchanged for an item whose result was never set.
            ExecutionTime = DateTime.MinValue;
            Detail = string.Empty;
            SavedPath = string.Empty;
        }

        /// <summary>
        /// AE年月日。<br/>
        /// </summary>
        public DateTime ExecutionTime 
        {
            set;
            get;
        }
        /// <summary>
        /// AE詳細情報。<br/>
        /// </summary>
        public string Detail
        {
            set;
            get;
        }
        /// <summary>
        /// AE保存場所情報。<br/>
        /// </summary>
        public string SavedPath
        {
            set;
            get;
        }
    }
}
