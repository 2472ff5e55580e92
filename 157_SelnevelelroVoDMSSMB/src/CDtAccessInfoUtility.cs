/*
 * Creates, rewrites and removes the per-library setting file (.iwu) that sits under the local
 * app-data "Plugin\SMB" folder, and registers a new library root. GetLibRoot is the entry point:
 * it rejects duplicate or hidden targets, deletes any stale setting file, then calls
 * createLibrarySettings, which calls createSettingFile. createSettingFile writes a new file
 * through CreateCabinetIwz and then calls updateSettingFile, which does a read-modify-write
 * through updateCabinetProperty. getLibrarySettingFilePath is used for every step, so the same
 * library path always maps to the same file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.SMB.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Utility class for SMB's access information.
    /// </summary>
    static class CDtAccessInfoUtility
    {
        /// <summary>
        /// Create the CDtCabinetIwz instance.
        /// </summary>
        /// <param name="i_target">Target library folder.</param>
        /// <param name="i_isUsedCrawl">Whether use crawl condition of the library.</param>
        /// <returns>Created instance.</returns>
        internal static CDtCabinetIwz CreateCabinetIwz(string i_target, bool i_isUsedCrawl)
        {
            // The file path comes only from the library path, so every instance built for one
            // library addresses the same .iwu file; the crawl flag is passed through unchanged.
            return new CDtCabinetIwz(getLibrarySettingFilePath(i_target), i_isUsedCrawl);
        }        
                
        /// <summary>
        /// Create a library setting file.
        /// </summary>
        internal static void createSettingFile(string target, string userName, string libraryName, bool i_isUsedCrawl)
        {
            // Creation has two steps: CreateNewIwz writes a fresh file, then updateSettingFile
            // reopens it through a second instance to set the author and name.
            CDtCabinetIwz iwz = CreateCabinetIwz(target, i_isUsedCrawl);
            try
            {
                iwz.CreateNewIwz();
                updateSettingFile(target, userName, libraryName,i_isUsedCrawl);
            }
            catch (System.Exception)
            {
                // If either step throws, the partly written file is deleted so that no half-built
                // setting file is left behind, and the original exception is rethrown.
                if (File.Exists(iwz.FilePath))
                {
                    CDtCommonItemOperation.DotnetFileDeleteWrapper(iwz.FilePath);
                }
                throw;
            }
            finally
            {
                // Runs on both success and failure, after the catch block has run.
                iwz.CloseFile();
            }
        }

        /// <summary>
        /// Delete a library setting file.
        /// </summary>
        internal static void deleteSettingFile(string target)
        {
            CIwLogger logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
            logger.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, "");
            // Only the parent folder's existence is checked; when the plugin folder is missing,
            // nothing is deleted and a log comment is written instead.
            string filePath = getLibrarySettingFilePath(target);
            string directoryName = Path.GetDirectoryName(filePath);
            if (Directory.Exists(directoryName))
            {
                CDtCommonItemOperation.DotnetFileDeleteWrapper(filePath);
            }
            else
            {
                logger.LogComment(1u, "Cant remove iwu because parent-folder isnt exist. Parent=[{0}]", directoryName);
            }
            logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name, "");
        }

        /// <summary>
        /// Update a library setting file.
        /// </summary>
        internal static void updateSettingFile(string target, string userName, string libraryName, bool i_isUsedCrawl)
        {
            CDtCabinetIwz iwz = CreateCabinetIwz(target, i_isUsedCrawl);

            try
            {
                // Read-modify-write: the content is loaded into memory and the file is closed
                // before the properties change, then it is reopened in write mode to save; the
                // finally block closes whatever handle is still open.
                iwz.OpenFile(DtIwzFileOpenMode.Read);
                iwz.LoadToMemory();
                iwz.CloseFile();

                updateCabinetProperty(iwz, userName, libraryName);

                iwz.OpenFile(DtIwzFileOpenMode.Write);
                iwz.SaveToFile();
            }
            finally
            {
                iwz.CloseFile();
            }
        }

        /// <summary>
        /// Update the cabinet property.
        /// </summary>
        private static void updateCabinetProperty(CDtCabinetIwz iwz, string userName, string libraryName)
        {
            IList<CDtItemProperty> properties = new List<CDtItemProperty>();
            // The author is overwritten only when a user name is given, so an update with an empty
            // name keeps the stored author; the name property is always written, even when
            // libraryName is null or empty.
            if(!string.IsNullOrEmpty(userName))
            {
                CDtItemProperty cabinetAuthor = iwz.GetCabinetProperty("Selnevel.elroVo.Author");
                cabinetAuthor.Value = userName;
                properties.Add(cabinetAuthor);
            }
            CDtItemProperty cabinetName = iwz.GetCabinetProperty("Selnevel.elroVo.Name");
            cabinetName.Value = libraryName;
            properties.Add(cabinetName);
            // Only the collected properties are passed; for example, with userName "" the list
            // holds just the Name property.
            iwz.SetCabinetProperty(properties);
        }

        /// <summary>
        /// Get library setting file path
        /// </summary>
        /// <param name="libraryPath">path of library</param>
        /// <returns>library setting file path</returns>
        internal static string getLibrarySettingFilePath(string libraryPath)
        {
            // Trailing slashes are trimmed so that "C:/Docs/" and "C:/Docs" share one file; a
            // string ending in ":/", such as a drive root "C:/", keeps its slash.
            string fileName = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonFunctions.GetLocalUriString(new Uri(libraryPath)));
            if (!fileName.EndsWith(":/", StringComparison.OrdinalIgnoreCase))
            {
                fileName = fileName.TrimEnd('/');
            }

            string filePath = CIwAppEnvironment.GetLocalAppDataPath("Plugin\\SMB", LocaleType.Current);
            // The path is upper-cased before hashing so that paths differing only in letter case
            // map to one file; the name is the decimal int hash and can be negative, for example
            // "-12345.iwu".
            filePath += "\\" + fileName.ToUpper(System.Globalization.CultureInfo.CurrentCulture).GetHashCode() + ".iwu";
            return filePath;
        }

        /// <summary>
        /// Verifies whether target has hidden or system items
        /// </summary>
        internal static bool existsHiddenOrSystemItems(string target)
        {
            DirectoryInfo di = new DirectoryInfo(target);
            // An attributes value of -1 makes the method report false without any further checks.
            if (di.Attributes == (FileAttributes)(-1))
            {
                return false;
            }
            else
            {
                // Only the Hidden bit is tested here.
                bool isHidden = FileAttributes.Hidden == (di.Attributes & FileAttributes.Hidden);
                
                //ルートの場合はチェック不要なのでfalse
                try
                {
                    // A drive root always yields false, whatever its attributes are.
                    if (new DriveInfo(target).RootDirectory.FullName.Equals(di.FullName))
                    {
                        return false;
                    }
                }
                catch (ArgumentException)
                {
                    // An ArgumentException is the result to accessing this property with a device or UNC path.
                    // Device: \\.\c
                    // UNC: \\127.0.0.1\c$
                }                

                return isHidden;
            }
        }

        /// <summary>
        /// Whether the setting file exists.
        /// </summary>
        internal static bool existsLibrarySettings(string target)
        {
            return File.Exists(target);
        }

        internal static bool createLibrarySettings(CDtLibraryAccessInfo accessinfo,bool i_isUsedCrawl)
        {
            string target = accessinfo.LibraryRootPath;
            string libraryName = accessinfo.DisplayName;
            string currentUser = Environment.UserDomainName + "\\" + Environment.UserName;

            createSettingFile(target, currentUser, libraryName, i_isUsedCrawl);
            // Returns true whenever createSettingFile does not throw; failures reach the caller
            // only as exceptions.
            return true;
        }

        internal static string GetLibRoot(CDtLibraryAccessInfo i_libAccess, ResourceDictionary i_glossaryDic)
        {
            // A null access info falls through to the empty-string result.
            if (i_libAccess != null)
            {
                string normalizedFilePath = CDtLibraryValidator.LocationToPathFullName(i_libAccess.LibraryRootPath);

                try
                {
                    // case: duplicate library path.
                    CDtLibraryManager libManager = CDtLibraryManager.GetInstance();
                    // The duplicate check compares the cabinet id derived from the normalized
                    // path, so a location written as a file URI and the same location written as a
                    // plain path count as one library.
                    CDtLibraryData data = new CDtLibraryData(null, null,
                        CDtCommonFunctions.ConvertFromLocalPathToCabinetId(normalizedFilePath), false, null, null);
                    if (!libManager.CanAddNewLibrary(data))
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false,
                            "MG_FLV_0026",
                            data.LibraryRootPath, "ESMB070026");
                        return string.Empty;
                    }

                    //verify vilidation of window folder setting 
                    // case: check existing of system and hidden attribute 
                    if (existsHiddenOrSystemItems(normalizedFilePath))
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0154", "ESMB070025");
                        return string.Empty;
                    }

                    // A leftover setting file for this path is deleted first, so createSettingFile
                    // always starts from a new file.
                    string filePath = getLibrarySettingFilePath(normalizedFilePath);
                    if (existsLibrarySettings(filePath))
                    {
                        CDtCommonItemOperation.DotnetFileDeleteWrapper(filePath);
                    }

                    // Crawling is enabled only when LibraryMode is exactly 1.
                    bool isUsedCrawl = (i_libAccess.LibraryMode == 1);
                    if (createLibrarySettings(i_libAccess, isUsedCrawl))
                    {
                        return CDtCommonFunctions.ConvertFromLocalPathToCabinetId(normalizedFilePath);
                    }
                }
                catch (CDtSecurityException ex)
                {
                    // Each failure type shows the same message with a different code: security
                    // ESMB070006, I/O ESMB070007, anything else ESMB070008; each is also logged
                    // and the method then returns empty.
                    CDtMessageBoxHelper.ShowMessageBox(false,
                        "MG_FLV_0032",
                        i_libAccess.LibraryRootPath, "ESMB070006");
                    CDtLogging.LogErrorException(ex);
                }
                catch (IOException ex)
                {
                    CDtMessageBoxHelper.ShowMessageBox(false,
                      "MG_FLV_0032",
                      i_libAccess.LibraryRootPath, "ESMB070007");
                    CDtLogging.LogErrorException(ex);
                }
                catch (System.Exception ex)
                {
                    CDtMessageBoxHelper.ShowMessageBox(false,
                       "MG_FLV_0032",
                       i_libAccess.LibraryRootPath, "ESMB070008");
                    CDtLogging.LogErrorException(ex);
                }
            }

            // An empty string signals failure; on success the cabinet id is returned from inside
            // the try block.
            return string.Empty;
        }

        /// <summary>
        /// Information whether you are using a trial connection
        /// </summary>
        internal static bool IsTrialConnection { get; set;}
    }
}
