/*
 * Carries upgrade state between device-settings reads and their consumer. UpgreadVersion chooses
 * which version's settings CDtDeviceSettings reads, and during such an upgrade read the paper-size
 * filter flag is stored in a small XML file in the local temp folder. GetIsEnablePaperFilter reads
 * that flag back, and CompletedTransfer removes the file and its folder once the flag has been
 * taken over.
 */
using System;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Reflection;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PaperUtility
{
    /// <summary>
    /// Extention informations of common DeviceSetting for DT.
    /// </summary>
    public static class CDtDeviceSettingsUpgradeInfomation
    {
        /// <summary>Temp file name.</summary>
        public const string DEVICE_SETTINGS_TEMP_FILE = "DeviceSettingsFilter.xml";

        /// <summary>Tag name for xml file.</summary>
        private const string PAPER_SIZE_FILTER_TAG = "PaperSizeFilter";

        /// <summary>Upgrade Device Settings Version.</summary>
        public static string UpgreadVersion { get; set; }

        /// <summary>Static constructor.</summary>
        static CDtDeviceSettingsUpgradeInfomation()
        {
            // Starting empty means CDtDeviceSettings reads the current folder's file unless a
            // caller sets a version before that class is first used.
            UpgreadVersion = string.Empty;
        }

        /// <summary>
        /// Input the filter paper.
        /// </summary>
        /// <param name="i_fileter">true:filter On      false:filter Off.</param>
        internal static void SetIsEnablePaperFilter(bool i_fileter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileter);
                
                string tempPath = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMMON_COMPONENT_ID);
                // CreateDirectory does not fail when the folder already exists, so repeated calls
                // only rewrite the file.
                Directory.CreateDirectory(tempPath);
                string destFile = Path.Combine(tempPath, DEVICE_SETTINGS_TEMP_FILE);
                XmlDocument document = new XmlDocument();

                XmlElement rootElement = document.CreateElement(PAPER_SIZE_FILTER_TAG);
                // The file holds a single root element whose text is Boolean.TrueString or
                // Boolean.FalseString, for example <PaperSizeFilter>True</PaperSizeFilter>. Save
                // replaces any earlier file at the same path.
                rootElement.InnerText = (i_fileter) ? Boolean.TrueString : Boolean.FalseString;

                document.AppendChild(rootElement);
                document.Save(destFile);                
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Unlike the reading and cleanup methods, this method passes its errors on to the
                // caller after logging them.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get filter information.
        /// </summary>
        /// <returns> true:filter On      false:filter Off.</returns>
        public static bool? GetIsEnablePaperFilter()
        {
            // Null means no flag is known. This happens when the temp file is absent, has no
            // PaperSizeFilter root, or cannot be loaded or parsed, because errors are logged and
            // swallowed.
            bool? isFilter = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string tempPath = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMMON_COMPONENT_ID);                
                string tempFile = Path.Combine(tempPath, DEVICE_SETTINGS_TEMP_FILE);
                if (File.Exists(tempFile) == true)
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(tempFile);

                    // The XPath name is evaluated from the document node, so it matches only a
                    // root element with this name.
                    XmlNode paperFilter = document.SelectSingleNode(PAPER_SIZE_FILTER_TAG);
                    if (paperFilter != null)
                    {
                        isFilter = Convert.ToBoolean(paperFilter.InnerText, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isFilter);
            }

            return isFilter;
        }

        /// <summary>
        /// Deleting temp file.
        /// </summary>
        public static void CompletedTransfer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string tempPath = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMMON_COMPONENT_ID);
                string tempFile = Path.Combine(tempPath, DEVICE_SETTINGS_TEMP_FILE);
                if (File.Exists(tempFile) == true)
                {
                    File.Delete(tempFile);
                }

                // The folder is deleted non-recursively. If anything else remains in it, Delete
                // throws and the error is only logged, leaving the folder in place.
                DirectoryInfo dir = new DirectoryInfo(tempPath);
                if (dir.Exists == true)
                {
                    dir.Delete(false);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
