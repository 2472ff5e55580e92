// Stand-in for the LEADTOOLS imaging SDK (Leadtools assembly): the exception its calls throw.
// Written from the core's calls only.

using System;

namespace Leadtools
{
    /// <summary>
    /// What went wrong in an imaging call.
    /// </summary>
    public enum RasterExceptionCode
    {
        /// <summary>Memory for the pixels could not be had.</summary>
        NoMemory = 1,
        /// <summary>The data is not an image this stand-in can read.</summary>
        FileFormat = 2,
        /// <summary>An argument is out of range, or a conversion is not supported.</summary>
        InvalidParameter = 3,
        /// <summary>The licence could not be set.</summary>
        InvalidLicense = 4
    }

    /// <summary>
    /// Thrown by the imaging calls.
    /// </summary>
    [Serializable]
    public class RasterException : Exception
    {
        /// <summary>
        /// Creates an exception for a code.
        /// </summary>
        /// <param name="code">What went wrong.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The cause, or null.</param>
        internal RasterException(RasterExceptionCode code, string message, Exception innerException)
            : base(message, innerException)
        {
            this.Code = code;
        }

        /// <summary>
        /// What went wrong.
        /// </summary>
        public RasterExceptionCode Code { get; private set; }
    }
}
