// Stand-in for the LEADTOOLS imaging SDK (Leadtools assembly): licence setting.
// Written from the core's calls only. It holds no vendor key and checks none, so it never sets a licence.

namespace Leadtools
{
    /// <summary>
    /// Licence setting of the imaging SDK.
    /// </summary>
    public static class RasterSupport
    {
        /// <summary>
        /// Sets the SDK licence from a licence file and its developer key.
        /// </summary>
        /// <remarks>
        /// Only the vendor's SDK can verify a licence. This stand-in verifies none, so it never takes one as
        /// set and always throws: a missing file or key, or any key at all.
        /// </remarks>
        /// <param name="licenseFile">Path of the licence file.</param>
        /// <param name="developerKey">The developer key that goes with it.</param>
        public static void SetLicense(string licenseFile, string developerKey)
        {
            if (string.IsNullOrEmpty(licenseFile) || !System.IO.File.Exists(licenseFile))
            {
                throw new RasterException(RasterExceptionCode.InvalidLicense, "The licence file was not found: " + licenseFile, null);
            }

            throw new RasterException(RasterExceptionCode.InvalidLicense, "This stand-in of the imaging SDK cannot verify a licence.", null);
        }
    }
}
