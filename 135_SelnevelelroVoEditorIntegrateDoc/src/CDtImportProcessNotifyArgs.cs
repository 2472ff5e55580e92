using Selnevel.elroVo.DocumentModel.Common.Import;
using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.DocumentImport
{
    /// <summary>
    /// Progress notice for one import file. IsSuccess and Retry default to false, and
    /// PasswordAttempt defaults to zero.
    /// </summary>
    public class CDtImportProcessNotifyArgs : EventArgs
    {
        /// <summary>
        /// Get whether the import succeeded
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Get whether to retry
        /// </summary>
        public bool Retry { get; set; }

        /// <summary>
        /// Get import file information
        /// </summary>
        public CDtImportFile ImportFile { get; set; }

        /// <summary>
        /// Get password attempt information
        /// </summary>
        public int PasswordAttempt { get; set; }

        /// <summary>
        /// Initialize a new instance of the CDtImportProcessNotifyArgs class.
        /// </summary>
        public CDtImportProcessNotifyArgs()
        {
        }

        /// <summary>
        /// Return a string that represents the CDtImportProcessNotifyArgs
        /// </summary>
        /// <returns>the string</returns>
        public override string ToString()
        {
            // PasswordAttempt is not part of the text form. A null ImportFile formats as empty
            // text.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} IsSuccess: {1} Retry: {2} ImportFile: {3} ",
                base.ToString(), IsSuccess, Retry, ImportFile);
        }
    }
}
