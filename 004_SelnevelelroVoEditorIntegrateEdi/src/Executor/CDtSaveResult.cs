/*
 * Holds the outcome of one file save: the result code, the access data and the file path.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    #region using

    using DMS;

    #endregion

    /// <summary>
    /// 保存ファイル結果データクラス
    /// </summary>
    internal class CDtSaveResult
    {
        #region Properties

        /// <summary>
        /// ファイル保存結果
        /// </summary>
        internal DtSaveFileResult SaveFileResult { get; set; }

        /// <summary>
        /// DMSアクセス情報
        /// </summary>
        internal CDtDMSAccessData DMSAccessData { get; set; }

        /// <summary>
        /// ファイルパス
        /// </summary>
        internal string FilePath { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtSaveResult()
        {
            // Starts as a failure with no access data and an empty path, so a result that is never
            // filled in reads as failed.
            this.SaveFileResult = DtSaveFileResult.Failure;
            this.DMSAccessData = null;
            this.FilePath = "";
        }

        #endregion
    }
}
