/*
 * Startup checks for the fax send log job monitor, each answering with a bool and turning any
 * exception into false after logging it. IsExistRegistryKey looks for two values under a fixed
 * HKLM JobTracking key. IsValidFaxLibLicense builds a certificate folder path from getInstallPath
 * plus the product locale and passes it to tryActivate. tryActivate calls executeActivate,
 * retrying after waits if it throws, and only full license types count as valid. Every method logs
 * its start and end through the shared CIwJobMonitorConstants.Logger.
 */
using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.ACP4F;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library;
using Microsoft.Win32;

namespace Selnevel.iW.FaxSendLog.JobMonitor
{
    /// <summary>
    /// CDtStartCheck
    /// </summary>
    internal static class CDtStartCheck
    {
        /// <summary>
        /// Maximum number of activatation retries
        /// </summary>
        private const int MAX_ACTIVATE_TRYCOUNT = 3;

        /// <summary>
        /// Waiting time when activatation fails
        /// </summary>
        private const int WAIT_TIME_ACTIVATE = 5000;

        /// <summary>
        /// Confirmation of registry
        /// </summary>
        /// <returns>Registry exists = True, No registry  = False</returns>
        public static bool IsExistRegistryKey()
        {
            // Declared outside the try so the finally block can close the key on every exit path,
            // including the early return true.
            RegistryKey key = null;
            try
            {
                CIwJobMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name +
                                                               "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Confirmation of registry
                // I don't use CIwConfig, because It use when it is after confirmation of registry.
                key = Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Selnevel\FaxDrv\JobTracking");
                // OpenSubKey gives null when the subkey is missing, which falls through to return
                // false rather than throwing.
                if (key != null)
                {
                    // AppID
                    var appId = key.GetValue("AppID");
                    // Sustinance period
                    var sustenancePeriod = key.GetValue("SustenancePeriod");
                    // Only the presence of both values is checked, since GetValue returns null for
                    // a missing name; their contents and types are not validated here.
                    if (appId != null && sustenancePeriod != null)
                    {
                        return true;
                    }
                }
                // Registry values are not set
                return false;
            }
            catch (Exception ex)
            {
                CIwJobMonitorConstants.Logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                // Runs after either return statement or the catch, so the registry handle is
                // released whatever the outcome.
                if (key != null)
                {
                    key.Close();
                }
                CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Confirmation of license
        /// </summary>
        /// <returns>Licensed = True, No license = False</returns>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        public static bool IsValidFaxLibLicense()
        {
            // Stays false unless activation returns one of the two full license types; any
            // exception along the way also leaves it false.
            var restult = false;
            try
            {
                CIwJobMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                               System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Get install path
                var installPath = getInstallPath();
                // Get language code
                var internalLocale = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;

                // For example, an install path of C:\App\ and a locale string L give
                // C:\App\L\SPSCert4F. If getInstallPath returned null, Path.Combine throws
                // ArgumentNullException, which the catch below turns into false.
                var certFilePath = Path.Combine(installPath, internalLocale);
                certFilePath = Path.Combine(certFilePath, "SPSCert4F");

                var applicationName = "FaxLibrary";
                CIwJobMonitorConstants.Logger.LogComment(15u,
                    "certFilePath = [{0}]", certFilePath);
                CIwJobMonitorConstants.Logger.LogComment(15u,
                    "applicationName = [{0}]", applicationName);
                // P34 License certification
                var licenseType = tryActivate(certFilePath, applicationName);

                // Any other license type, including the value tryActivate starts with, is treated
                // as unlicensed.
                if (licenseType == (uint)LicenseType.FULL  ||
                    licenseType == (uint)LicenseType.FULL_MULTI_BROWSER)
                {
                    // Licensed
                    restult = true;
                }
                else
                {
                    // No license
                    restult = false;
                }
            }
            catch (Exception ex)
            {
                // Also reached when tryActivate rethrows after its retries are used up, so a
                // failed activation reports no license instead of propagating.
                CIwJobMonitorConstants.Logger.LogErrorException(ex);
                restult = false;
            }
            finally
            {
                CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                     System.Reflection.MethodBase.GetCurrentMethod().Name, "Result={0}", restult);
            }
            return restult;
        }

        /// <summary>
        /// Get install path
        /// </summary>
        /// <returns>Install path</returns>
        private static string getInstallPath()
        {
            // Stays null when neither the product install path nor the assembly folder can be
            // found.
            string filePath = null;
            // Folder of product
            var installPath = CIwAppEnvironment.GetInstallPath();
            // Fall back to the folder of the executing assembly
            if (string.IsNullOrEmpty(installPath))
            {
                // Fallback when CIwAppEnvironment gives no install path: the directory holding the
                // executing assembly.
                installPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            // Guarantees a trailing separator so later concatenation yields a folder path. For
            // example, C:\App becomes C:\App\, while C:\App\ is kept as it is.
            if (!string.IsNullOrEmpty(installPath))
            {
                // No '\' tail
                if (!installPath.EndsWith(Path.DirectorySeparatorChar.ToString(),
                                       StringComparison.OrdinalIgnoreCase))
                {
                    filePath = installPath + Path.DirectorySeparatorChar;
                }
                else
                {
                    filePath = installPath;
                }
            }
            return filePath;
        }

        /// <summary>
        /// P34 License certification
        /// </summary>
        /// <param name="certFilePath">Certificate file path</param>
        /// <param name="applicationName">Application name</param>
        /// <returns>License information</returns>
        private static uint tryActivate(string certFilePath, string applicationName)
        {
            CIwJobMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Initial value kept only so the finally block has something to log when no activation
            // attempt returns; it is never returned, because every failure path ends in a rethrow.
            uint licenseType = 2147483647u;
            try
            {
                // Activation
                licenseType = executeActivate(certFilePath, applicationName);
                return licenseType;
            }
            catch (Exception ex)
            {
                // First failed activatation
                CIwJobMonitorConstants.Logger.LogErrorException(ex);
                // Retry up to 3 times
                for (int count = 1; count <= MAX_ACTIVATE_TRYCOUNT; count++)
                {
                    // With MAX_ACTIVATE_TRYCOUNT at 3 this allows four attempts in total, and each
                    // retry sleeps WAIT_TIME_ACTIVATE first. That blocks the calling thread for up
                    // to 3 × 5000 ms = 15 seconds before giving up.
                    try
                    {
                        // Standby
                        System.Threading.Thread.Sleep(WAIT_TIME_ACTIVATE);
                        // Retrying of activatation
                        licenseType = executeActivate(certFilePath, applicationName);
                        // The first successful retry returns straight away; the finally block
                        // still logs the obtained license type.
                        return licenseType;
                    }
                    catch (Exception ex2)
                    {
                        CIwJobMonitorConstants.Logger.LogErrorException(ex2);
                    }
                }
                // Error
                CIwJobMonitorConstants.Logger.LogError("Failed Activatation");
                // A bare throw inside the outer catch rethrows the first attempt's exception, not
                // the last retry's, once all retries have failed.
                throw;
            }
            finally
            {
                // Runs on success and on the final rethrow, so the log always shows the last value
                // of licenseType.
                CIwJobMonitorConstants.Logger.LogComment(15u,
                   "licenseType = [{0}]", licenseType);
                CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Activate
        /// </summary>
        /// <param name="certFilePath">Certificate file pass</param>
        /// <param name="applicationName">application name</param>
        /// <returns>license information</returns>
        private static uint executeActivate(string certFilePath, string applicationName)
        {
            try
            {
                CIwJobMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
                // AppCert
                AppCert appCert = new AppCert(certFilePath, applicationName);
                // Activation
                appCert.Activate(0, null);
                // Get license information
                // Authorized version of Fax P34
                return appCert.GetLicenseType();
            }
            catch (Exception ex)
            {
                // Every failing attempt is logged here and again by tryActivate before the
                // exception travels on, so each failure appears twice in the log.
                CIwJobMonitorConstants.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                     System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
