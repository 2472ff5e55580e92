using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Get the application name associated with the extension.
    /// </summary>
    public sealed class CDtAssociatedApplicationManager
    {
        #region static Field
        private static CDtAssociatedApplicationManager s_instance = null;
        private static bool s_isGetApplicationName;
        private static string s_applicationName;
        #endregion

        #region Field
        private string KEY_OPEN_WITH_PROGIDS = @"\OpenWithProgids";
        private string KEY_OPEN_WITH_LIST = @"\OpenWithList";
        private string PDF_EXTENSION = ".pdf";
        #endregion
        #region Constructor

        /// <summary>
        /// Hides generated constructor.
        /// </summary>
        private CDtAssociatedApplicationManager()
        {
            s_applicationName = null;
            s_isGetApplicationName = false;
        }

        #endregion

        #region Propety

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static CDtAssociatedApplicationManager Instance
        {
            get
            {
                // The instance is created on first access. Its constructor clears the static
                // cache, so it must run before the first lookup.
                if (s_instance == null)
                {
                    s_instance = new CDtAssociatedApplicationManager();
                }

                return s_instance;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <returns> The application name.</returns>
        public string GetApplicationName()
        {
            // The lookup runs once per process. The finally block sets the flag even after an
            // exception or a failed registry check, so a null result is cached and never retried.
            if (s_isGetApplicationName == false)
            {
                try
                {
                    bool checkResult = true;
                    // Obtain the version of OS.
                    OperatingSystem os = Environment.OSVersion;
                  
                     // Version 6.2 and above, or any major version above 6, takes this branch.
                     if (os.Version.Major == 6 && os.Version.Minor >= 2 || os.Version.Major > 6)//win8~
                    {
                        // If Windows 8 .. or later, read the value of OpenWithProgids registry entry (read only).
                        checkResult = checkRegistoryKeyValue(KEY_OPEN_WITH_PROGIDS);

                        // If the value of OpenWithProgids registry entry cannot get, read the values of OpenWithList registry entry (read only).
                        if (!checkResult)
                        {
                            checkResult = checkRegistoryKeySubKey(KEY_OPEN_WITH_LIST);

                            // If the value of OpenWithList registry entry cannot get, read the value of "".
                            if (!checkResult)
                            {
                                // With "" the key path is just ".pdf", so this reads that key's
                                // default value.
                                checkResult = checkRegistoryKeyDefaultValue("");
                            }
                        }
                    }
                    else//win8~以外
                    {
                        // If Windows 7 or earlier OS, read the value of "".
                        checkResult = checkRegistoryKeyDefaultValue("");
                    }

                    // If check the various registry entry seems to be able to normally obtain the application name, executed is ASSOCF_NOTRUNCATE.
                    if (checkResult)
                    {
                        StringBuilder sb;
                        uint length = 0;

                        // Get the value length ASSOCSTR_FRIENDLYAPPNAME.
                        NativeMethods.AssocQueryString(ASSOCF.NOTRUNCATE, ASSOCSTR.FRIENDLYAPPNAME,
                            PDF_EXTENSION, null, null, ref length);
                        sb = new StringBuilder(System.Convert.ToInt32(length));

                        // Get the value of ASSOCSTR_FRIENDLYAPPNAME.
                        if (NativeMethods.AssocQueryString(ASSOCF.NOTRUNCATE, ASSOCSTR.FRIENDLYAPPNAME,
                            PDF_EXTENSION, null, sb, ref length).ToUInt32() == 0x00000000)
                        {
                            s_applicationName = sb.ToString().Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, and the method then returns the
                    // cached null.
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally
                {
                    s_isGetApplicationName = true;
                }
            }
            return s_applicationName;
        }

        /// <summary>
        /// Check the registory key name is not null or empty.
        /// </summary>
        /// <param name="i_keyName">Registory key name.</param>
        /// <returns>
        /// True -- Result of check.
        /// </returns>
        private bool checkRegistoryKeyValue(string i_keyName)
        {
            bool checkResult = false;

            // OpenSubKey opens the key read-only and returns null when the key is missing, which
            // counts as a failed check.
            using (RegistryKey i_key = Registry.ClassesRoot.OpenSubKey(this.PDF_EXTENSION + i_keyName))
            {
                if (i_key != null && i_key.ValueCount > 0)
                {
                    foreach (string i_keySub in i_key.GetValueNames())
                    {
                        // The value of the registry to get a string of characters are not null or empty, it is a normal state.
                        if (!string.IsNullOrEmpty(i_key.GetValue(i_keySub) as string))
                        {
                            checkResult = true;
                            break;    // Does not need to confirm all of the keys, it is confirmed a normal state at least, exit from foreach.
                        }
                    }
                }
            }

            return checkResult;
        }

        /// <summary>
        /// Check the default value of the registory is not null or empty.
        /// </summary>
        /// <param name="i_keyName">dummy(Not use).</param>
        /// <returns>
        /// True -- Result of check.
        /// </returns>
        private bool checkRegistoryKeyDefaultValue(string i_keyName)
        {
            bool checkResult = false;

            // Every caller passes "", so this key is always ".pdf" itself. GetValue("") reads its
            // default value.
            using (RegistryKey i_key = Registry.ClassesRoot.OpenSubKey(this.PDF_EXTENSION + i_keyName))
            {
                // The value of the default value of the registry to get a string of characters are not null or empty, it is a normal state.
                if (i_key != null && !string.IsNullOrEmpty(i_key.GetValue("") as string))
                {
                    // It is not a problem if those are not default.
                    checkResult = true;
                }
            }

            return checkResult;
        }

        /// <summary>
        /// Whether the registory has subkey.
        /// </summary>
        /// <param name="i_keyName">Registory key name.</param>
        /// <returns>
        /// True -- Result of check.
        /// </returns>
        private bool checkRegistoryKeySubKey(string i_keyName)
        {
            bool checkResult = false;

            using (RegistryKey i_key = Registry.ClassesRoot.OpenSubKey(this.PDF_EXTENSION + i_keyName))
            {
                // If the registry key is subordinate is not closed, a normal state.
                if (i_key != null && i_key.SubKeyCount > 0)
                {
                    checkResult = true;
                }
            }

            return checkResult;
        }

        #endregion
    }
}
