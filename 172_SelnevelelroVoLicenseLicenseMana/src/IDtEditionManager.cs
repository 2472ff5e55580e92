namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// License acquisition I/F
    /// </summary>
    internal interface IDtEditionManager
    {
        /// <summary>
        /// License activation method.
        /// </summary>
        /// <param name="certMode">Acquisition mode.</param>
        /// <param name="moduleName">Module name.</param>
        void Activate(int certMode, string moduleName);

        /// <summary>
        /// The license type for acquisition.
        /// </summary>
        /// <returns>License type.</returns>
        uint GetLicenseType();

        /// <summary>
        /// The license limit for acquisition.
        /// </summary>
        /// <returns>License limit.</returns>
        uint GetLicenseLimit();

        /// <summary>
        /// Customer name.
        /// </summary>
        /// <returns>Customer name.</returns>
        string GetCustomer();
    }
}
