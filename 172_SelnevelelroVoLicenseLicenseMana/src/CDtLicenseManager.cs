/*
 * Decides whether the host application holds a usable license, activating one through an external
 * activation module when needed, and keeps the outcome in static fields shared by every instance.
 * The constructor records the application name, mutex suffix and edition. IsValidLicense clears
 * the previous message state, loads the activation message XML, runs seqLicenseAcquisition and
 * copies the static fields into a CDtLicenseInfomation. Acquisition first asks
 * isExistLicenseInfomation whether work can be skipped. If not, it builds the module paths, calls
 * executeAcquisition with retries, and then, depending on the mode flags and license type, runs
 * the activation executable or takes the process-lock mutex kept in s_licensingMutex until
 * ReleaseMutex. A mutex named ShowDialogLock, fetched through CDtLicenseManagerUtilty, lets only
 * one caller show the activation UI or a message at a time; when it is held elsewhere, a fixed
 * MG_LMA_0005 message replaces the requested one.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// class for licenese management.
    /// </summary>
    public class CDtLicenseManager
    {
        #region constants
        /// <summary>
        /// Max count for acitivation.
        /// </summary>
        private const int MAX_ACTIVATE_TRYCOUNT = 3;

        /// <summary>
        /// Wait time for acitivation.
        /// </summary>
        private const int WAIT_TIME_ACTIVATE = 2000;

        /// <summary>
        /// Default license type.
        /// </summary>
        private const uint LICENSE_TYPE_DEFAULT = 0xffffffff;

        /// <summary>
        /// Mutex name for process lock.
        /// </summary>
        private const string MUTEX_LOCKPROCESS = "ProcessLock";

        /// <summary>
        /// Mutex name for activation.
        /// </summary>
        private const string MUTEX_LOCKSHOWDIALOG = "ShowDialogLock";

        /// <summary>
        /// Xml path for activation.
        /// </summary>
        private const string MS_ELROVO_ACTIVATION_XML = "ms_elrovo_activation.xml";
        #endregion

        #region member variables
        /// <summary>
        /// Application name.
        /// </summary>
        private static string s_applicationName = string.Empty;

        /// <summary>
        /// Mutex name suffix.
        /// </summary>
        private static string s_suffixMutexName = string.Empty;

        /// <summary>
        /// Mutex object.
        /// </summary>
        private static System.Threading.Mutex s_licensingMutex = null;

        /// <summary>
        /// Customer.
        /// </summary>
        private static string s_customer = string.Empty;

        /// <summary>
        /// License type.
        /// </summary>
        private static uint s_licenseType = LICENSE_TYPE_DEFAULT;

        /// <summary>
        /// License limit.
        /// </summary>
        private static uint s_licenseLimit = 0;

        /// <summary>
        /// Liicence limit str.
        /// </summary>
        private static string s_licenseLimitString = string.Empty;

        /// <summary>
        /// Feature name.
        /// </summary>
        private static string s_featureName = string.Empty;

        /// <summary>
        /// Feature version.
        /// </summary>
        private static string s_featureVersion = string.Empty;

        /// <summary>
        /// Error code.
        /// </summary>
        private static string s_errorCode = string.Empty;

        /// <summary>
        /// Message id.
        /// </summary>
        private static string s_messageID = string.Empty;

        /// <summary>
        /// Edition type.
        /// </summary>
        private static Selnevel.iW.Common.Library.Data.EditionType s_editionType = default(Selnevel.iW.Common.Library.Data.EditionType);

        /// <summary>
        /// Cert file path.
        /// </summary>
        private static string s_certFilePath;

        /// <summary>
        /// Cert exe path.
        /// </summary>
        private static string s_certExePath;
        #endregion

        #region public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_applicationName">Application name.</param>
        /// <param name="i_suffixMutexName">Mutex name suffix.</param>
        public CDtLicenseManager(string i_applicationName, string i_suffixMutexName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "applicationName=[{0}] suffixMutexName=[{1}]", i_applicationName, i_suffixMutexName);

                // These are static fields, so every instance shares them and the latest
                // constructor call wins; setActivationModule, executeAcquisition and the mutex
                // calls read them later, so an instance must be constructed before IsValidLicense
                // runs.
                s_applicationName = i_applicationName;
                s_suffixMutexName = i_suffixMutexName;
                // The edition selects the Lite folder names in setActivationModule and is passed
                // to CDtACPWrapper.Create and CDtACPWrapper.ConvertException.
                s_editionType = CIwAppEnvironment.GetEdition();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// License check method
        /// </summary>
        /// <param name="i_mode">Processing mode</param>
        /// <returns>Processing result</returns>
        public CDtLicenseInfomation IsValidLicense(DtLicenseArgument i_mode)
        {
            // ret stays false unless seqLicenseAcquisition returns normally, so a thrown exception
            // yields a result whose Result is false.
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode=[{0}]", i_mode);

                // Only the error code and message ID are reset here; customer, license type and
                // limits keep their values from earlier calls, which is what lets a later
                // LICENSEFUNC_IVL_GETLICENSEINFO call succeed without activating again.
                s_errorCode = string.Empty;
                s_messageID = string.Empty;
                // The message XML is loaded before acquisition starts, so it is already loaded
                // when any message box path below runs, including the catch block.
                CDtMessageBoxHelper.LoadXml(MS_ELROVO_ACTIVATION_XML, s_applicationName);
                ret = seqLicenseAcquisition(i_mode);

                // Licensing information is created and returned.
                CDtLicenseInfomation t_licenseInfomation = new CDtLicenseInfomation();
                // ErrorCode and MessageId are non-empty only when a message was suppressed through
                // LICENSEFUNC_HIDE_MESSAGEBOX; the three-argument showMessageBox is the only shown
                // code that writes them.
                t_licenseInfomation.Result = ret;
                t_licenseInfomation.Customer = s_customer;
                t_licenseInfomation.LicenseType = s_licenseType;
                t_licenseInfomation.LicenseLimit = s_licenseLimit;
                t_licenseInfomation.LicenseLimitString = s_licenseLimitString;
                t_licenseInfomation.ErrorCode = s_errorCode;
                t_licenseInfomation.MessageId = s_messageID;

                return t_licenseInfomation;
            }
            catch (Exception ex)
            {
                // Exceptions arrive here after acquisition has used up its retries, or from
                // anywhere else in the sequence; they are logged and then turned into a numeric
                // code for the current edition.
                CDtDefines.Logger.LogErrorException(ex);

                // Exception code is converted.
                uint errorCode = CDtACPWrapper.ConvertException(ex, s_editionType);

                // The converted code picks one of three reactions: this one specific value shows
                // MG_LMA_0010, any other non-zero value offers the repair tool with the code
                // embedded, and zero shows a generic message.
                if (errorCode == 0x82000010)
                {
                    // Certification unacquired error.
                    showMessageBox(i_mode, "MG_LMA_0010", "LMA00100001");
                }
                else if (errorCode != 0)
                {
                    // Open activationdlg / License Repair Tool
                    showRepairTool(errorCode);
                }
                else
                {
                    // A zero code from ConvertException falls back to the generic MG_LMA_0002
                    // message with its own error code, LMA00020001.
                    showMessageBox(i_mode, "MG_LMA_0002", "LMA00020001");
                }
            }
            finally
            {
                // This runs after both the normal return and the catch block, so the end log
                // always shows the static state as it was when the call finished.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "ret=[{0}], customer=[{1}], licenseType=[{2}], licenseLimit=[{3}], licenseLimitString=[{4}], errorCode=[{5}], messageID=[{6}]",
                    ret, s_customer, s_licenseType, s_licenseLimit, s_licenseLimitString, s_errorCode, s_messageID);
            }

            // Licensing information is created and returned.
            CDtLicenseInfomation tmp_licenseInfomation = new CDtLicenseInfomation();
            // This result is built only after the catch block has run; ret is normally still false
            // there, and ErrorCode and MessageId reflect any message box that was hidden while the
            // exception was handled.
            tmp_licenseInfomation.Result = ret;
            tmp_licenseInfomation.Customer = s_customer;
            tmp_licenseInfomation.LicenseType = s_licenseType;
            tmp_licenseInfomation.LicenseLimit = s_licenseLimit;
            tmp_licenseInfomation.LicenseLimitString = s_licenseLimitString;
            tmp_licenseInfomation.ErrorCode = s_errorCode;
            tmp_licenseInfomation.MessageId = s_messageID;

            return tmp_licenseInfomation;
        }

        /// <summary>
        /// License release method
        /// </summary>
        /// <param name="i_mode">Release mode.</param>
        /// <returns>Processing result</returns>
        public bool Release(DtLicenseArgument i_mode)
        {
            // Release only logs the mode and reports success; no license or mutex is touched here,
            // because the process lock is released by ReleaseMutex.
            CDtDefines.Logger.LogComment(
                65535u,
                "i_mode:{0}",
                i_mode);

            return true;
        }

        /// <summary>
        /// License Mutex release method.
        /// </summary>
        /// <param name="i_mode">Release mode.</param>
        /// <returns>True:success, false:failed.</returns>
        public bool ReleaseMutex(DtLicenseArgument i_mode)
        {
            Mutex licenseMutex = null;
            bool ret = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode=[{0}]", i_mode);

                // The call waits with no timeout for the mutex named ProcessLock before touching
                // s_licensingMutex. If that mutex is not obtained, nothing is released.
                var isLocked = CDtLicenseManagerUtilty.GetMutex(MUTEX_LOCKPROCESS, DtIsWaitMutex.Wait, out licenseMutex);
                if (isLocked)
                {
                    // releaseMutex sets the field back to null, so repeated calls, or a call when
                    // no lock was ever taken, do nothing here.
                    if (s_licensingMutex != null)
                    {
                        releaseMutex();
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                // The ProcessLock mutex is closed on every path, whether or not it was obtained.
                CDtLicenseManagerUtilty.CloseMutex(licenseMutex);
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result=[{0}]", ret);
            }

            // ret is never changed, so the method returns true even when an exception was caught
            // and logged above.
            return ret;
        }


        /// <summary>
        /// Check whether you are in the middle of the acquisition.
        /// </summary>
        /// <returns>true:during acquisition . false:non-acquired status.</returns>
        public bool CanAquiringLicense()
        {
            // The result starts as true and becomes false only when the ShowDialogLock mutex
            // already exists, meaning another caller is showing the activation UI or a license
            // message.
            bool canAquiringLicense = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Check for ShowDialogMutex.
                // Open at the same time.
                bool ret = CDtLicenseManagerUtilty.IsExistMutex(MUTEX_LOCKSHOWDIALOG);
                // showActivatetionUI and both showMessageBox overloads that take a mode or return
                // a bool take this mutex for the duration of their work, so its existence marks an
                // activation dialog or message in progress.
                if (ret)
                {
                    // The XML is loaded here as well because this path does not go through
                    // IsValidLicense, which is the only other place it is loaded.
                    CDtMessageBoxHelper.LoadXml(MS_ELROVO_ACTIVATION_XML, s_applicationName);
                    // The bool overload is called directly, so this message ignores
                    // LICENSEFUNC_HIDE_MESSAGEBOX and does not check the dialog lock again.
                    showMessageBox(false, "MG_LMA_0005", "LMA00050001");
                    CDtDefines.Logger.LogError("UI about the certification is displayed. [MG_LMA_0005][LMA00050001]");

                    canAquiringLicense = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "canAquiringLicense=[{0}]", canAquiringLicense);
            }

            return canAquiringLicense;
        }
        #endregion

        #region private methods

        #region Acquire activation information
        /// <summary>
        /// Acquire activation information
        /// </summary>
        /// <param name="i_mode">Acquisition mode.</param>
        /// <returns>True : acquired, false : unacquired.</returns>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        private static bool seqLicenseAcquisition(DtLicenseArgument i_mode)
        {
            bool isAcquired = false;         // Status of acquisition.

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode=[{0}]", i_mode);

                // If it's a test, the process is terminated.
                if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_NONE))
                {
                    // HasFlag tests only this bit, so any combination that includes
                    // LICENSEFUNC_IVL_NONE, for example NONE with SHOWACTIVATIONDLG, returns true
                    // before any check, activation or mutex work.
                    return true;
                }

                // When this returns true, the whole activation block is skipped and the method
                // returns true without creating the activation module.
                isAcquired = isExistLicenseInfomation(i_mode);

                // Activate a license if it doesn't exist.
                if (!isAcquired)
                {
                    // Set activation module.
                    setActivationModule();

                    try
                    {
                        // Activate a license.
                        acquisition(0);

                        // This test comes before the dialog branch, so a mode with both
                        // ISVALIDLICENSE and SHOWACTIVATIONDLG and a zero day limit shows
                        // MG_LMA_0001 and never opens the activation UI. A raw limit of 0 seconds
                        // becomes 0 days in executeAcquisition.
                        if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE) && s_licenseLimit == 0)
                        {
                            // Certification confirmation.
                            // No license acquired.
                            showMessageBox(i_mode, "MG_LMA_0001", "LMA00010001");
                            isAcquired = false;
                        }
                        else if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_SHOWACTIVATIONDLG))
                        {
                            // Unknown and trial licenses, and NFR licenses with a zero day limit,
                            // go to the activation executable. Product and site licenses, and NFR
                            // licenses with a non-zero limit, count as already activated and only
                            // take the process lock.
                            if (s_licenseType == AppCertConst.APPCERT_LICENSETYPE_UNKNOWN
                                || s_licenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL
                                || (s_licenseType == AppCertConst.APPCERT_LICENSETYPE_NFR && s_licenseLimit == 0))
                            {
                                isAcquired = showActivatetionUI(i_mode);
                            }
                            else if (s_licenseType == AppCertConst.APPCERT_LICENSETYPE_PRODUCT
                                || s_licenseType == AppCertConst.APPCERT_LICENSETYPE_SITE
                                || (s_licenseType == AppCertConst.APPCERT_LICENSETYPE_NFR && s_licenseLimit != 0))
                            {
                                // Create a process lock.
                                if (s_licensingMutex == null)
                                {
                                    // The line after this one replaces the value returned by
                                    // GetMutex, so this branch yields true whether or not the lock
                                    // was obtained.
                                    isAcquired = CDtLicenseManagerUtilty.GetMutex(s_suffixMutexName, DtIsWaitMutex.NoWait, out s_licensingMutex);
                                }

                                // Already activated.
                                isAcquired = true;
                            }
                            else
                            {
                                // A license other than the supported license has been activated.
                                showMessageBox(i_mode, "MG_LMA_0002", "LMA00020002");
                                // Any license type outside the two groups above shows MG_LMA_0002
                                // with LMA00020002 and reports failure.
                                isAcquired = false;
                            }
                        }
                        else
                        {
                            // Modes that neither hit the zero-limit ISVALIDLICENSE case nor ask
                            // for the dialog, such as GETLICENSEINFO on its first call or
                            // TRYACTIVATION, count as acquired once acquisition returned without
                            // throwing.
                            isAcquired = true;
                        }
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        // The exception is rethrown with its stack trace so that IsValidLicense's
                        // catch block can convert it and choose the message or repair tool.
                        throw;
                    }
                }
                return isAcquired;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", isAcquired);
            }
        }

        /// <summary>
        /// Check for existing activation license information.
        /// Parameter license type, limit information is retained inside the class.
        /// </summary>
        /// <param name="i_mode">Processing mode.</param>
        /// <returns>True:exist license information, false:non-existent license information.</returns>
        private static bool isExistLicenseInfomation(DtLicenseArgument i_mode)
        {
            // The result stays false unless one of the three branches sets it, and false sends
            // seqLicenseAcquisition into a full activation.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode={0}", i_mode);

                // The license check will be skipped if it's after the license activation UI has already been displayed,
                // and it is a thread execution.
                if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_SHOWACTIVATIONDLG)
                    && s_licensingMutex != null)
                {
                    // This instance already holds the process lock from an earlier dialog call, so
                    // no further check is made.
                    result = true;
                }
                // If the license activation UI is already in progress, it will request an exclusion license.
                else if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_SHOWACTIVATIONDLG)
                    && CDtLicenseManagerUtilty.GetActivationMutexCount(i_mode) != 0)
                {
                    // Another activation is counted by GetActivationMutexCount, so the method only
                    // tries to take the process lock without waiting; the result is true only if
                    // that lock is obtained.
                    if (s_licensingMutex == null)
                    {
                        result = CDtLicenseManagerUtilty.GetMutex(s_suffixMutexName, DtIsWaitMutex.NoWait, out s_licensingMutex);
                    }
                }
                // Check for licenses only, and don't display the license UI.
                else if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_GETLICENSEINFO) && s_licenseType != LICENSE_TYPE_DEFAULT)
                {
                    // The check is skipped only once s_licenseType differs from
                    // LICENSE_TYPE_DEFAULT, which in this code happens when executeAcquisition
                    // assigns it; the first GETLICENSEINFO call in a process therefore still
                    // activates.
                    result = true;
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "retCode=[{0}]", result);
            }
        }

        /// <summary>
        /// Set activation module.
        /// </summary>
        private static void setActivationModule()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The paths are built once and kept in static fields; a later constructor call
                // that changes s_editionType does not rebuild them.
                if (string.IsNullOrEmpty(s_certFilePath))
                {
                    string localApplicationPath = CIwAppEnvironment.GetInstallPath();
                    string tmpModuleFolderName = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
                    string tmpCertFolderName = "SPSCert";
                    string tmpCertEXEFolderName = "SPS";
                    // The Lite edition swaps SPSCert and SPS for SPSCertL and SPSL; every other
                    // edition keeps the defaults.
                    if (s_editionType == EditionType.Lite)
                    {
                        tmpCertFolderName = "SPSCertL";
                        tmpCertEXEFolderName = "SPSL";
                    }

                    // Folder end with "Locale".
                    string tmpModuleFolder = System.IO.Path.Combine(localApplicationPath, tmpModuleFolderName);

                    // The folder ends in "SPSCert".
                    s_certFilePath = System.IO.Path.Combine(tmpModuleFolder, tmpCertFolderName);

                    // The executable path is built from the same install and locale folders plus
                    // SPS or SPSL and SPSCertificate.exe; showActivatetionUI starts this
                    // executable and showRepairTool starts it with /Repair.
                    string tmpCertPath = System.IO.Path.Combine(localApplicationPath, tmpModuleFolderName);
                    tmpCertPath = System.IO.Path.Combine(tmpCertPath, tmpCertEXEFolderName);
                    s_certExePath = System.IO.Path.Combine(tmpCertPath, "SPSCertificate.exe");

                    CDtDefines.Logger.LogComment(15u, "certFilePath = [{0}]", s_certFilePath);
                    CDtDefines.Logger.LogComment(15u, "certExePath = [{0}]", s_certExePath);

                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// License acquisition with retry processing.
        /// </summary>
        /// <param name="i_certMode">Acquisition mode.</param>
        private static void acquisition(int i_certMode)
        {
            try
            {
                // i_certMode is only logged; executeAcquisition always passes 0 to Activate
                // whatever value is given here.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "certMode=[{0}]", i_certMode);

                // Activate a license.
                executeAcquisition();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // After the first failure up to MAX_ACTIVATE_TRYCOUNT more attempts follow, each
                // after a WAIT_TIME_ACTIVATE pause: with 3 and 2000 ms that is at most four
                // attempts and about six seconds of sleeping. The first attempt that succeeds
                // returns at once.
                int i = 1;
                for (; i <= MAX_ACTIVATE_TRYCOUNT; i++)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(WAIT_TIME_ACTIVATE);
                        executeAcquisition();

                        return;
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
                CDtDefines.Logger.LogError("Failed Activatation");
                // This bare throw inside the outer catch rethrows the first exception, ex, not the
                // one from the last retry; the retry exceptions are only logged.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// License acquisition.
        /// </summary>
        private static void executeAcquisition()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Create an instance of the activation module.
                IDtEditionManager t_manager = CDtACPWrapper.Create(s_certFilePath, s_applicationName, s_editionType);

                // Activate a license.
                t_manager.Activate(0, null);

                // Acquire data for each license activation module.
                s_licenseType = t_manager.GetLicenseType();
                // The module reports the limit in seconds; it is kept raw here only for the log.
                uint licenseLimit = t_manager.GetLicenseLimit();

                // Convert a 24-hour-based date (per second) to a 24-hour-based date (per day).
                double limitDays = licenseLimit / 86400d;
                // Dividing by 86400 and rounding up gives whole days: 90000 s becomes 1.04 and
                // then 2 days, 86400 s stays 1, and 0 stays 0. The largest uint gives 49711 days,
                // so the cast back to uint cannot overflow.
                s_licenseLimit = (uint)Math.Ceiling(limitDays);
                // The limit string, feature name and feature version are reset on every
                // acquisition, so earlier values never survive.
                s_licenseLimitString = "0";
                s_featureName = string.Empty;
                s_featureVersion = string.Empty;

                // Acquire the customer name if there's a license with customer.
                if (s_licenseType == AppCertConst.APPCERT_LICENSETYPE_SITE)
                {
                    // The customer is refreshed only for site licenses; for other types s_customer
                    // keeps whatever an earlier call stored, which starts as an empty string.
                    s_customer = t_manager.GetCustomer();
                }

                CDtDefines.Logger.LogComment(
                    65535u,
                    "licenseInformation: licenseLimit=[{0}], limit=[{1}], limitDays=[{2}] limitString[{3}], featureName=[{4}], featureVersion=[{5}] customer=[{6}]",
                    licenseLimit.ToString(CultureInfo.InvariantCulture),
                    limitDays.ToString(CultureInfo.InvariantCulture),
                    s_licenseLimit.ToString(CultureInfo.InvariantCulture),
                    s_licenseLimitString, s_featureName, s_featureVersion, s_customer);

                // Release the acquired object.
                t_manager = null;
                // With the reference dropped, a full collection, a wait for finalizers and a
                // second collection make sure the module object and anything finalized on its
                // behalf are cleaned up before the method returns or the next retry creates a new
                // instance.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Displays the license activation screen and activates it.
        /// </summary>
        /// <param name="i_mode">Processing mode.</param>
        /// <returns>True : acquired. False : cancelled</returns>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        private static bool showActivatetionUI(DtLicenseArgument i_mode)
        {
            bool ret = false;

            bool isGetMutex = false;
            Mutex activatioLockMutex = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode=[{0}]", i_mode);

                // Create MutexLockDialog.
                isGetMutex = CDtLicenseManagerUtilty.GetMutex(MUTEX_LOCKSHOWDIALOG, out activatioLockMutex);
                if (isGetMutex)
                {
                    // The limit is copied before acquisition overwrites s_licenseLimit, so the
                    // check after activation compares against the value from before activation.
                    var licenseLimit = s_licenseLimit;

                    // Display the license activation UI if there is no process yet to display the license activation UI.
                    int count = CDtLicenseManagerUtilty.GetActivationMutexCount(i_mode);

                    // When another activation is already counted, the executable is not started
                    // and the code goes straight to taking the process lock.
                    if (count == 0)
                    {
                        // Start the license activation UI process.
                        CDtDefines.Logger.LogInformation("StartProcess:{0} at {1}", s_certExePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                        // The calling thread blocks until the executable exits, and exit code 0 is
                        // the only result that leads to acquisition.
                        System.Diagnostics.Process process = System.Diagnostics.Process.Start(s_certExePath);
                        process.WaitForExit();

                        if (process.ExitCode == 0)
                        {
                            // Activate a license.
                            acquisition(0);
                            var existProcess = CDtLicenseManagerUtilty.IsExistProcess();
                            // Display a message if the license was activated and the expiration date is unlimited.
                            if (licenseLimit == 0 && existProcess == true)
                            {
                                showMessageBox(false, "MG_LMA_0011", "LMA00110001");
                            }
                            ret = true;
                        }
                        else
                        {
                            // Cancel(x)
                            return ret;
                        }
                    }

                    // Create a process lock.
                    if (s_licensingMutex == null)
                    {
                        // The process lock is tried without waiting, so if it is held elsewhere
                        // ret becomes false even after a successful activation.
                        ret = CDtLicenseManagerUtilty.GetMutex(s_suffixMutexName, DtIsWaitMutex.NoWait, out s_licensingMutex);
                    }
                    else
                    {
                        ret = true;
                    }
                }
                else
                {
                    // If nothing else in the activation UI process.
                    showMessageBox(i_mode, "MG_LMA_0005", "LMA00050003");
                }
                return ret;
            }
            finally
            {
                // The dialog lock is closed on every exit, including the early return and
                // exceptions, so it is held only while this method runs.
                CDtLicenseManagerUtilty.CloseMutex(activatioLockMutex);
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", ret);
            }
        }

        /// <summary>
        /// Open activation tool or license repair tool
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        private static void showRepairTool(uint errorCode)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // X8 pads the code to eight uppercase hex digits, so a code of 0x8000ABCD gives
                // "LMA00030001_ACP8000ABCD".
                string errorCodeStr = string.Format(CultureInfo.CurrentCulture, "LMA00030001_ACP{0:X8}", errorCode);
                bool ret = showMessageBox("MG_LMA_0003", errorCodeStr);
                // The repair tool starts only when the bool overload obtained the dialog lock and
                // showed the message; when the lock was held elsewhere, a different message was
                // shown and nothing starts.
                if (ret)
                {
                    CDtDefines.Logger.LogWarning("StartProcess:{0} at {1}", s_certExePath + " /Repair", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    try
                    {
                        // The repair process is started without waiting for it, and a failure to
                        // start is logged and swallowed so that IsValidLicense can still return
                        // its result.
                        System.Diagnostics.Process.Start(s_certExePath, "/Repair");
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }

                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Run before activation UI start.
        /// </summary>
        /// <param name="i_messageID">メッセージID.</param>
        /// <param name="i_errorCode">エラーコード.</param>
        /// <returns>True : acquired. False : cancelled</returns>
        private static bool showMessageBox(string i_messageID, string i_errorCode)
        {
            bool ret = false;

            Mutex activatioLockMutex = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "messageID=[{0}] errorCode=[{1}]", i_messageID, i_errorCode);

                // This overload takes the same dialog lock as showActivatetionUI, so it cannot
                // show its message while an activation UI owns the lock.
                bool isGetMutex = CDtLicenseManagerUtilty.GetMutex(MUTEX_LOCKSHOWDIALOG, out activatioLockMutex);

                // If nothing else in the activation UI process.
                if (isGetMutex)
                {
                    showMessageBox(false, i_messageID, i_errorCode);
                    // The return value is true only when the lock was obtained and the requested
                    // message was shown; otherwise MG_LMA_0005 appears and false is returned.
                    ret = true;
                }
                else
                {
                    // If it is displayed in the activation UI.
                    showMessageBox(false, "MG_LMA_0005", "LMA00050007");
                }

                return ret;
            }
            finally
            {
                CDtLicenseManagerUtilty.CloseMutex(activatioLockMutex);
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// MessageBoxを表示
        /// </summary>
        /// <param name="i_mode">Mode.</param>
        /// <param name="i_messageID">メッセージID.</param>
        /// <param name="i_errorCode">エラーコード.</param>
        private static void showMessageBox(DtLicenseArgument i_mode, string i_messageID, string i_errorCode)
        {
            Mutex activatioLockMutex = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode=[{0}] messageID=[{1}] errorCode=[{2}]", i_mode, i_messageID, i_errorCode);

                // Determine if MessageBox should be displayed after another activation confirmation.
                // Should still be displayed even if it's not another activation confirmation after it's activated.
                string messageID = string.Empty;
                string errorCode = string.Empty;
                // Holding the lock only selects which message is used: when another caller owns
                // it, the requested message is replaced by MG_LMA_0005 with LMA00050008.
                bool isGetMutex = CDtLicenseManagerUtilty.GetMutex(MUTEX_LOCKSHOWDIALOG, out activatioLockMutex);

                if (isGetMutex)
                {
                    messageID = i_messageID;
                    errorCode = i_errorCode;
                }
                else
                {
                    // If it is displayed in the activation UI.
                    messageID = "MG_LMA_0005";
                    errorCode = "LMA00050008";
                }

                // Display MessageBox.
                if (!i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_HIDE_MESSAGEBOX))
                {
                    showMessageBox(false, messageID, errorCode);
                }
                else
                {
                    s_messageID = messageID;
                    s_errorCode = errorCode;
                }
            }
            finally
            {
                // The lock is closed in finally so the message choice holds it only briefly,
                // including when showing the message throws.
                CDtLicenseManagerUtilty.CloseMutex(activatioLockMutex);
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Show the message box.
        /// </summary>
        /// <param name="i_checkBoxDefault">Default value of "Don't show the message again" checkbox.</param>
        /// <param name="i_messageID">メッセージID.</param>
        /// <param name="i_errorCode">エラーコード.</param>
        private static void showMessageBox(bool i_checkBoxDefault, string i_messageID, string i_errorCode)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "checkBoxDefault=[{0}],messageID=[{1}] errorCode=[{2}]", i_checkBoxDefault, i_messageID, i_errorCode);

                using (var frm = new Form())
                {
                    // A temporary top-most form owns the message box so that the box appears above
                    // other windows; TopMost is reset before the using block disposes the form.
                    frm.TopMost = true;
                    // This overload takes no mutex and does not check LICENSEFUNC_HIDE_MESSAGEBOX;
                    // callers that need either must handle it before calling.
                    CDtMessageBoxHelper.ShowMessageBox(frm, i_checkBoxDefault, i_messageID, i_errorCode);
                    frm.TopMost = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region private methods(Mutex lock release related)

        /// <summary>
        /// Release Mutex.
        /// </summary>
        private void releaseMutex()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtDefines.Logger.LogComment(65535u, "Mutex Release -> Start");

                // Release licensing lock. (Process lock)
                try
                {
                    // Mutex.ReleaseMutex throws when the calling thread does not own the mutex;
                    // the empty catch lets Close and the null assignment still run.
                    s_licensingMutex.ReleaseMutex();
                }
                catch (Exception)
                {
                }

                try
                {
                    // Close is wrapped separately so that a failure here still leaves the field
                    // cleared below.
                    s_licensingMutex.Close();
                }
                catch (Exception)
                {
                }

                // Clearing the field lets isExistLicenseInfomation, seqLicenseAcquisition and
                // showActivatetionUI take a new process lock later, and it makes the null check in
                // ReleaseMutex skip further calls.
                s_licensingMutex = null;
                CDtDefines.Logger.LogComment(65535u, "Mutex Release -> End");
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #endregion
    }
}
