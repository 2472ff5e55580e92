using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Editor.Integrate.DocumentImport
{
    public class CDtImportBySilentSyncResult
    {
        public CDtImportBySilentSyncResult()
        {
            // Starts as Fail so a result that is never filled in reads as a failure.
            // FirstErrorResult stays null until set.
            ImportResultInfo = DtImportResultInfo.Fail;
            JobName = string.Empty;
        }

        /// <summary>
        /// Get the result of import process.
        /// </summary>
        public DtImportResultInfo ImportResultInfo { get; set; }

        /// <summary>
        /// Get the job name.
        /// </summary>
        public string JobName { get; set; }

        /// <summary>
        /// Get the first error result which occurred in the import flow.
        /// </summary>
        public DtImportResult FirstErrorResult { get; set; }
    }
}
