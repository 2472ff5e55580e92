using System;

namespace Selnevel.elroVo.Common.Configuration.Import {
    /// <summary>
    /// Passed from the background import to its subscriber: the one overall result of the run.
    /// </summary>
    public class ImportCompletedEventArgs : EventArgs {
        /// <summary>
        /// 実行結果
        /// </summary>
        public CDtImportResult Result { get; set; }
    }
}
