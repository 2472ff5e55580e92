// Stand-in for the fax library's licence module (elroVo.ACP4F assembly): the exception its activation throws.
// Written from the core's calls only.

using System;

namespace Selnevel.elroVo.ACP4F
{
    /// <summary>
    /// Thrown when a licence cannot be activated.
    /// </summary>
    [Serializable]
    public class AppCertException : Exception
    {
        /// <summary>The certificate data was not found.</summary>
        internal const uint ERROR_CERT_NOT_FOUND = 1u;

        /// <summary>The certificate could not be verified.</summary>
        internal const uint ERROR_CERT_NOT_VERIFIED = 2u;

        /// <summary>No licence has been activated.</summary>
        internal const uint ERROR_NOT_ACTIVATED = 3u;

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
