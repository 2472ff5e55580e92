// Stand-in for the fax library's licence module (elroVo.ACP4F assembly): certificate activation.
// Written from the core's calls only. It holds no certificate key and verifies none, so it never grants a licence.

using System.IO;

namespace Selnevel.elroVo.ACP4F
{
    /// <summary>
    /// Activation of an application's licence from its certificate data.
    /// </summary>
    public class AppCert
    {
        /// <summary>
        /// Path of the certificate data.
        /// </summary>
        private readonly string m_certFilePath;

        /// <summary>
        /// Name of the application whose licence is asked for.
        /// </summary>
        private readonly string m_applicationName;

        /// <summary>
        /// Creates the activation for one application's certificate data.
        /// </summary>
        /// <param name="certFilePath">Path of the certificate data.</param>
        /// <param name="applicationName">Name of the application.</param>
        public AppCert(string certFilePath, string applicationName)
        {
            this.m_certFilePath = certFilePath;
            this.m_applicationName = applicationName;
        }

        /// <summary>
        /// Activates the licence from the certificate data.
        /// </summary>
        /// <remarks>
        /// Only the vendor's module can verify a certificate. This stand-in verifies none, so activation always
        /// fails: with missing certificate data, or with any data at all.
        /// </remarks>
        /// <param name="certMode">Activation mode.</param>
        /// <param name="moduleName">Name of the calling module, or null.</param>
        public void Activate(int certMode, string moduleName)
        {
            if (string.IsNullOrEmpty(this.m_certFilePath) || (!File.Exists(this.m_certFilePath) && !Directory.Exists(this.m_certFilePath)))
            {
                throw new AppCertException("The certificate data was not found: " + this.m_certFilePath, AppCertException.ERROR_CERT_NOT_FOUND);
            }

            throw new AppCertException("This stand-in of the licence module cannot verify the certificate of " + this.m_applicationName + ".", AppCertException.ERROR_CERT_NOT_VERIFIED);
        }

        /// <summary>
        /// Gets the type of the activated licence.
        /// </summary>
        /// <remarks>
        /// Activation never succeeds here, so there is no licence to report.
        /// </remarks>
        /// <returns>The licence type.</returns>
        public uint GetLicenseType()
        {
            throw new AppCertException("No licence of " + this.m_applicationName + " has been activated.", AppCertException.ERROR_NOT_ACTIVATED);
        }
    }
}
