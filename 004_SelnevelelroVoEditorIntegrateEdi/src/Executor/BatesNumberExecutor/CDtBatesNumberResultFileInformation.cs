using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Batesナンバー付加処理の結果情報
    /// </summary>
    internal class CDtBatesNumberResultFileInformation
    {
        /// <summary>
        /// 入力ファイル名
        /// </summary>
        public string SourceFileName { get; set; }

        /// <summary>
        /// 出力ファイル名
        /// </summary>
        public string OutputFileName { get; set; }

        /// <summary>
        /// 開始バーツ番号
        /// </summary>
        public string StartBatesNumber { get; set; }

        /// <summary>
        /// 終了バーツ番号またはなし
        /// </summary>
        public string EndBatesNumber { get; set; }

        /// <summary>
        /// エラー状況
        /// </summary>
        public DtBatesNumberErrorFileStatus ErrorStatus { get; set; }

        /// <summary>
        /// 処理の実行中に発生した例外オブジェクト
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberResultFileInformation()
        {
            // StartBatesNumber and EndBatesNumber are left null, unlike the file names, so readers
            // must handle null.
            SourceFileName = string.Empty;
            OutputFileName = string.Empty;
            // No error and no exception until processing records a failure for this file.
            ErrorStatus = DtBatesNumberErrorFileStatus.None;
            Exception = null;
        }
    }
}
