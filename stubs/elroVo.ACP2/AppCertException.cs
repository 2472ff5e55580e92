// Stand-in for the Standard edition's licence module (elroVo.ACP2 assembly): the exception its activation throws.
// Written from the core's calls only (172 CDtACPWrapperStandard).

using System;

namespace Selnevel.elroVo.ACP2
{
    /// <summary>
    /// Thrown when a licence cannot be activated.
    /// </summary>
    [Serializable]
    public class AppCertException : Exception
    {
        /// <summary>
        /// No certification has been acquired (the code the licence manager, 172 CDtLicenseManager, tells apart).
        /// </summary>
        internal const uint ERROR_CERTIFICATION_UNACQUIRED = 0x82000010u;

        /// <summary>
        /// Error code of the failure.
        /// </summary>
        private readonly uint m_errorCode;

        /// <summary>
        /// Creates the exception for an error code.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="errorCode">The error code.</param>
        internal AppCertException(string message, uint errorCode)
            : base(message)
        {
            this.m_errorCode = errorCode;
        }

        /// <summary>
        /// Gets the error code of the failure.
        /// </summary>
        /// <returns>The error code.</returns>
        public uint GetErrorCode()
        {
            return this.m_errorCode;
        }
    }
}
