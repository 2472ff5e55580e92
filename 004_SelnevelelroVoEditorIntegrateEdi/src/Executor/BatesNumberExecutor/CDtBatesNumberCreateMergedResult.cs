/*
 * Holds the combined outcome of a Bates number run: an overall result value, one entry per
 * processed file, whether writing the log file failed, and the log file path. The constructor
 * gives every property an empty or neutral starting value, so a caller only has to set what
 * applies.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Batesナンバー付加結果
    /// </summary>
    internal class CDtBatesNumberCreateMergedResult
    {
        /// <summary>
        /// Batesナンバー付加の結果
        /// </summary>
        public DtBatesNumberCreationProcessResult Result { get; set; }

        /// <summary>
        /// Batesナンバー付加の結果情報一覧
        /// </summary>
        public IList<CDtBatesNumberResultFileInformation> FileInformations { get; set; }

        /// <summary>
        /// ログファイル出力失敗したかどうか
        /// </summary>
        public bool IsCreateLogFileFailed { get; set; }

        /// <summary>
        /// ログファイルファイルパス
        /// </summary>
        public string LogFilePath { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberCreateMergedResult()
        {
            Result = DtBatesNumberCreationProcessResult.None;
            // The list starts empty rather than null, so callers can add per-file entries or
            // enumerate the list without a null check.
            FileInformations = new List<CDtBatesNumberResultFileInformation>();
            IsCreateLogFileFailed = false;
            LogFilePath = string.Empty;
        }
    }
}
