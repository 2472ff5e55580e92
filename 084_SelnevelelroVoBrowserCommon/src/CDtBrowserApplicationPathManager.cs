using System;
using System.Reflection;
using System.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// It provides the path information of the installed applications.
    /// </summary>
    public sealed class CDtBrowserApplicationPathManager
    {
        #region static Field
        /// <summary>
        /// Application installation folder.
        /// </summary>
        private static string s_installPath;

        /// <summary>
        /// Application AppData folder containing the current user.
        /// </summary>
        private static string s_localUserAppDataPath;

        /// <summary>
        /// Application AppData folder Neutral containing the current user.
        /// </summary>
        private static string s_localUserNeutralAppDataPath;

        /// <summary>
        /// A temporary folder on the local computer.
        /// </summary>
        private static string s_temporaryPath;

        /// <summary>
        /// My Documents.
        /// </summary>
        private static string s_localMyDocumentsPath;
        #endregion

        #region Constructor
        /// <summary>
        /// Hides generated constructor.
        /// </summary>
        private CDtBrowserApplicationPathManager()
        {
        }
        #endregion

        #region Propety

        /// <summary>
        /// Gets Application installation folder.
        /// </summary>
        public static string InstallPath
        {
            get
            {
                // Each path is resolved on first read and then cached for the life of the process.
                if (s_installPath == null)
                {
                    string installPath = CIwAppEnvironment.GetInstallPath();
                    // When the configured install path is null or empty, the folder of this
                    // assembly is used instead.
                    if (String.IsNullOrEmpty(installPath))
                    {
                        // Obtain the path of the assembly.
                        installPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    }
                    s_installPath = CDtBrowserPathUtility.ConcatSeparator(installPath, Path.DirectorySeparatorChar.ToString());
                }

                return s_installPath;
            }
        }

        /// <summary>
        /// Gets Application AppData folder containing the current user.
        /// </summary>
        public static string LocalUserAppDataPath
        {
            get
            {
                if (s_localUserAppDataPath == null)
                {
                    // A separator is appended so callers can add a file name directly. The Locale
                    // and Neutral variants are cached separately.
                    s_localUserAppDataPath = CIwAppEnvironment.GetLocalAppDataPath(DtApplicationConstants.APP_TYPE_NAME, LocaleType.Current) + Path.DirectorySeparatorChar;
                }

                return s_localUserAppDataPath;
            }
        }

        /// <summary>
        /// Gets Application AppData folder containing the current user Neutral.
        /// </summary>
        public static string LocalUserNeutralAppDataPath
        {
            get
            {
                if (s_localUserNeutralAppDataPath == null)
                {
                    s_localUserNeutralAppDataPath = CIwAppEnvironment.GetLocalAppDataPath(DtApplicationConstants.APP_TYPE_NAME, LocaleType.Neutral) + Path.DirectorySeparatorChar;
                }

                return s_localUserNeutralAppDataPath;
            }
        }

        /// <summary>
        /// Gets a temporary folder on the local computer.
        /// </summary>
        public static string TemporaryPath
        {
            get
            {
                if (s_temporaryPath == null)
                {
                    // Unlike the AppData paths, nothing is appended here. If null comes back, the
                    // null check makes the next read query again.
                    s_temporaryPath = CIwAppEnvironment.GetLocalTempPath("Browser");
                }

                return s_temporaryPath;
            }
        }

        /// <summary>
        /// Gets My Documents.
        /// </summary>
        public static string LocalMyDocumentsPath
        {
            get
            {
                if (s_localMyDocumentsPath == null)
                {
                    // Same caching rule as TemporaryPath: a null result is queried again on the
                    // next read.
                    s_localMyDocumentsPath = CIwAppEnvironment.GetLocalMyDocumentsPath();
                }

                return s_localMyDocumentsPath;
            }
        }
        #endregion
    }
}
