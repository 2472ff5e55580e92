using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>Class of version definitions.</summary>
    public static class CDtVersionDef
    {
        #region Constants

        /// <summary>Current version</summary>
        private const string s_currentVersion = "2.7";

        /// <summary>Current compatible version</summary>
        private const string s_currentCompatibleVersion = "2.0";

        /// <summary>Minimum compatible version</summary>
        private const string s_compatibleMinVersion = "2.0";

        #endregion Constants

        #region Properties

        /// <summary>Gets current version</summary>
        public static string CurrentVersion
        {
            get
            {
                return s_currentVersion;
            }
        }

        /// <summary>Gets current compatible version</summary>
        public static string CurrentCompatibleVersion
        {
            get
            {
                return s_currentCompatibleVersion;
            }
        }

        /// <summary>Gets minimum compatible version</summary>
        public static string CompatibileMinVersion
        {
            get
            {
                return s_compatibleMinVersion;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>Is role setting of major up version</summary>
        /// <param name="i_version">Version to judge.</param>
        /// <returns>Is role setting of major up version</returns>
        public static bool IsMajorUpVersion(string i_version)
        {
            // True only when the major part of i_version is greater than the current major. Null
            // or empty counts as the minimum compatible version and so gives false. Example: "3.0"
            // gives 3 > 2, true; "2.9" gives false.
            bool result = false;

            string version = i_version;

            if (string.IsNullOrEmpty(version))
            {
                version = CompatibileMinVersion;
            }

            string[] values = version.Split('.');
            string[] values1 = CurrentVersion.Split('.');
            // Throws FormatException when the major part is not an integer, for example "x.1"; a
            // string with no dot is parsed whole.
            int majorVersion = int.Parse(values[0], CultureInfo.InvariantCulture);
            int compareVersion = int.Parse(values1[0], CultureInfo.InvariantCulture);
            if (compareVersion < majorVersion)
            {
                result = true;
            }

            return result;
        }

        /// <summary>Is role setting of minor up version</summary>
        /// <param name="i_version">i_version Version to judge.</param>
        /// <returns>Is role setting of minor up version</returns>
        public static bool IsMinorUpVersion(string i_version)
        {
            // Compares only the minor parts; a missing minor counts as 0. Example: "2.9" gives 9 >
            // 7, true; "2" gives 0, false.
            bool result = false;
            string version = i_version;

            if (string.IsNullOrEmpty(version))
            {
                version = CompatibileMinVersion;
            }

            string[] values = version.Split('.');
            string[] values1 = CurrentVersion.Split('.');
            int minorVersion = 0;
            if (1 < values.Length)
            {
               minorVersion = int.Parse(values[1], CultureInfo.InvariantCulture);
            }

            int compareVersion = 0;
            if (1 < values1.Length)
            {
                compareVersion = int.Parse(values1[1], CultureInfo.InvariantCulture);
            }

            if (compareVersion < minorVersion)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Is the version can be converted to the current compatible version?
        /// </summary>
        /// <param name="i_version">i_version Version to be converted.</param>
        /// <returns>Convertibility</returns>
        public static bool IsConvertableCompatibileVersion(string i_version)
        {
            // The whole string is read as one decimal number, not split into parts: "2.0" and
            // "1.5" pass, "2.10" reads as 2.1 and fails, and null, empty or "2.0.1" fail.
            bool result = false;
            string version = i_version;
            if (!string.IsNullOrEmpty(version))
            {
                double doubleValue = 0;
                double doubleValue1 = 0;
                if (double.TryParse(version, NumberStyles.Number, CultureInfo.InvariantCulture, out doubleValue) && double.TryParse(CurrentCompatibleVersion, NumberStyles.Number, CultureInfo.InvariantCulture, out doubleValue1) && doubleValue <= doubleValue1)
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion Methods
    }
}
