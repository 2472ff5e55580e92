using System.Linq;

namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// Result of execution for data export.
    /// </summary>
    public class CDtExportResult
    {
        /// <summary>
        /// Gets or sets export processing result.
        /// </summary>
        public DtExportResultKinds Result { get; set; }

        /// <summary>
        /// Gets or sets the error that occurred
        /// during execution.
        /// </summary>
        public DtExportErrorType Error { get; set; }

        /// <summary>
        /// Gets or sets the Error Message
        /// of the execution.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Create text from to an instance.
        /// </summary>
        /// <returns>Instance state text.</returns>
        public override string ToString()
        {
            // Formats with the invariant culture so the text does not depend on the calling
            // thread's culture. A null ErrorMessage prints as empty brackets, e.g. "Result=[NG],
            // Error=[Failed], ErrorMessage=[]".
            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "Result=[{0}], Error=[{1}], ErrorMessage=[{2}]",
                Result.ToString(),
                Error.ToString(),
                ErrorMessage);
        }
    }
}
