namespace Selnevel.elroVo.DMS
{
    using System;
    using System.IO;
    using System.Management;
    using System.Security.AccessControl;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library;
    using Selnevel.elroVo.Common.Utility;
    using Selnevel.elroVo.DMS.Utility;

    /// <summary>
    /// Class for checking directory path.
    /// </summary>
    public sealed class CDtDirectoryAccessRights
    {
        // log module ID
        private const string moduleId = "ELROVOCmnUtil";

        /// <summary>
        /// log object
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(moduleId);

        /// <summary>
        /// Path convert regex expression
        /// </summary>
        private static Regex s_enRegex = new Regex(Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// InputBar hot folder file name
        /// </summary>
        private static string HOTFOLDERLIST_FILENAME = "HotFolderList.xml";

        /// <summary>
        /// Attribute name for IniBar hot folder existence
        /// </summary>
        private static string HOTFOLDERPATH_ATTRIBUTE = "sourcePath";

        /// <summary>
        /// InputBar input list  file name
        /// </summary>
        private static string SENDFOLDERLIST_FILENAME = "InputBarList.xml";

        /// <summary>
        /// Attribute name for existence of InputBar input folder
        /// </summary>
        private static string SENDFOLDERPATH_ATTRIBUTE = "sourcePath";

        /// <summary>
        /// Shared dirctory type(exclude subfolder sharing)
        /// </summary>
        private static string CINTYPE_1 = "1";

        /// <summary>
        /// InputBar working folder setting  file name
        /// </summary>
        private static string WORKINFOLDERHFLIST_FILENAME = "WorkingFolderHFList.xml";

        /// <summary>
        /// Attribute name for existence of InputBar working folder setting 
        /// </summary>
        private static string WORKINFOLDERHFLIST_ATTRIBUTE = "sourcePath";

        /// <summary>
        /// Prevents a default instance of the CDtDirectoryAccessRights class from being created.
        /// </summary>
        private CDtDirectoryAccessRights()
        {
        }

        /// <summary>
        /// Check directory path.
        /// </summary>
        /// <param name="directoryFullPath">Directory full path string.</param>
        /// <returns>
        /// <para>CError: Directory path error. </para>
        /// <para>Other: Directory path OK. </para></returns>
        public static FlagsAttributes GetDirectoryAccessRights(string directoryFullPath)
        {
            // Failures from the XML, path, I/O, WMI-free and security checks below are logged and
            // turned into None, so only the CDtAccessRightsException reasons reach the caller as
            // exceptions. The ArgumentNullException thrown next is an ArgumentException, so it is
            // logged and yields None as well.
            try
            {
                if (directoryFullPath == null)
                {
                    throw new ArgumentNullException("directoryFullPath");
                }

                // This must come before the registration checks, because each of them treats an
                // empty path as already registered and would throw HFUsed.
                if (directoryFullPath.Length == 0)
                {
                    return FlagsAttributes.None;
                }

                // Registration checks only read the InputBar lists and the library manager, and
                // run before any drive or file system access. Each throws with the reason that
                // blocked the folder.
                if (isHotFolder(directoryFullPath))
                {
                    throw new CDtAccessRightsException(string.Empty, DtAccessRights.HFUsed);
                }

                if (isSendFolder(directoryFullPath))
                {
                    throw new CDtAccessRightsException(string.Empty, DtAccessRights.InputFolderUsed);
                }

                if (isWorkingFolderHF(directoryFullPath))
                {
                    throw new CDtAccessRightsException(string.Empty, DtAccessRights.WorkingHFUsed);
                }

                if (includesLocalLibrary(directoryFullPath))
                {
                    throw new CDtAccessRightsException(string.Empty, DtAccessRights.LocalLibraryUsed);
                }

                // This stays 0 unless every nested check below passes, and then becomes 1. The
                // cast at the end therefore yields only those two values.
                int acceptAttribute = 0;

                // Not drive of writing prohibition
                if (enableDrive(directoryFullPath))
                {
                    // Not system specification folder
                    // File attribute (hidden, encrypted, reparse point)
                    if (isnotSpecifiedFolder(directoryFullPath) && CDtDirectoryAccessRights.EnableAttributes(directoryFullPath))
                    {
                        // Existing directory
                        if (CDtDirectoryAccessRights.exists(directoryFullPath))
                        {
                            // ACL (exclude write privilege)
                            if (CDtDirectoryAccessRights.EnableACL(directoryFullPath))
                            {
                                if (isEnableHotFolder(directoryFullPath) == true)
                                {
                                    acceptAttribute++;
                                }
                            }
                        }
                    }
                }

                return (FlagsAttributes)acceptAttribute;
            }
            catch (XmlException exception)
            {
                s_logger.LogErrorException(exception);
                return FlagsAttributes.None;
            }
            catch (XPathException exception1)
            {
                s_logger.LogErrorException(exception1);
                return FlagsAttributes.None;
            }
            catch (ArgumentException exception2)
            {
                s_logger.LogErrorException(exception2);
                return FlagsAttributes.None;
            }

            catch (IOException exception4)
            {
                s_logger.LogErrorException(exception4);
                return FlagsAttributes.None;
            }

            catch (NotSupportedException exception5)
            {
                s_logger.LogErrorException(exception5);
                return FlagsAttributes.None;
            }
            catch (System.Security.SecurityException exception6)
            {
                s_logger.LogErrorException(exception6);
                return FlagsAttributes.None;
            }
        }

        /// <summary>
        /// Check File Attribute.
        /// </summary>
        /// <param name="directoryFullPath">Directory full path string.</param>
        /// <returns>Check result. true: Normal apear, false: Illegal apeear</returns>
        public static bool EnableAttributes(string directoryFullPath)
        {
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return false;
            }

            DirectoryInfo info = new DirectoryInfo(directoryFullPath);

            // Any one of these bits rejects the folder. For example, Directory|Hidden fails, while
            // Directory|ReadOnly passes.
            foreach (int attr in new int[] { (int)FileAttributes.Hidden, (int)FileAttributes.Encrypted, (int)FileAttributes.ReparsePoint })
            {
                if ((attr & (int)info.Attributes) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Replace doubled directory separators with a slash.
        /// </summary>
        /// <param name="i_value">Path string.</param>
        /// <returns>Converted path string.</returns>
        public static string ReplaceSlashFromYen(string i_value)
        {
            if (string.IsNullOrEmpty(i_value))
            {
                return i_value;
            }

            // On Windows the pattern is the two-character regex "\\", which matches a single
            // backslash. So "C:\Docs\Lib" becomes "C:/Docs/Lib". All path comparisons in this
            // class rely on this form.
            return s_enRegex.Replace(i_value, @"/");
        }     
        
        /// <summary>
        /// ACL information check
        /// </summary>
        /// <param name="directoryFullPath"></param>
        /// <returns></returns>
        public static bool EnableACL(string directoryFullPath)
        {
            return Selnevel.elroVo.DMS.Utility.CDtCommonFunctions.EnableACL(directoryFullPath);
        }        
        
        /// <summary>
        /// Check restrict
        /// </summary>
        /// <param name="directoryFullPath"></param>
        /// <param name="restricts"></param>
        /// <returns></returns>
        public static bool ValidateRestricts(string directoryFullPath, IXPathNavigable restricts)
        {
            // With no restricts there is nothing to check.
            if (restricts == null)
            {
                return true;
            }

            CDtRestrictData CDtSystemConfigFileData = new CDtRestrictData(restricts);
            // This returns true whenever FolderNameCheck returns. A rejection can reach the caller
            // only as an exception.
            CDtSystemConfigFileData.FolderNameCheck(directoryFullPath);

            return true;
        }

        /// <summary>
        /// Not writing prohibition of drive.
        /// </summary>
        /// <param name="directoryFullPath">Directory full path string.</param>
        /// <returns>Check result. true: Normal, false: Illegal</returns>
        internal static bool enableDrive(string directoryFullPath)
        {
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return false;
            }

            // For "D:\Docs\Lib" the root is "D:\". For a UNC path it is "\\server\share", which
            // DriveInfo does not accept, hence the early return for UNC roots.
            string rootDir = Directory.GetDirectoryRoot(directoryFullPath);
            // UNC path
            if (rootDir.StartsWith(@"//", StringComparison.OrdinalIgnoreCase) || rootDir.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase)) return true;
            DriveInfo driveInfo = new DriveInfo(rootDir);

            // Optical, removable and RAM drives are always refused. Every other type, including
            // Fixed, Network and Unknown, is accepted only when the drive is ready.
            switch (driveInfo.DriveType)
            {
                case DriveType.CDRom:
                case DriveType.Removable:
                case DriveType.Ram:
                    return false;
                default:
                    if (!driveInfo.IsReady)
                        return false;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Not specification folder check.
        /// </summary>
        /// <param name="directoryFullPath">Directory full path string.</param>
        /// <returns>Check result. true: Normal, false: Illegal</returns>
        internal static bool isnotSpecifiedFolder(string directoryFullPath)
        {
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return false;
            }

            string path = null;

            // The path is normalised to forward slashes with exactly one trailing slash, so the
            // prefix test below matches whole folder names.
            if (ReplaceSlashFromYen(directoryFullPath).EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                path = ReplaceSlashFromYen(directoryFullPath);
            }
            else
            {
                path = ReplaceSlashFromYen(directoryFullPath) + "/";
            }

            char trimChar = '/';
            string allUser_df = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            string pgfiles = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            string windir = Environment.GetEnvironmentVariable("windir");
            // This takes the parent of the profile, e.g. "C:\Users\name" gives "C:\Users", so
            // every user's profile tree is refused, not just the current one. A missing
            // USERPROFILE makes GetParent throw ArgumentNullException, which the caller logs as
            // None.
            string prodir = Directory.GetParent(Environment.GetEnvironmentVariable("USERPROFILE")).FullName;

            foreach (string str in new string[] { ReplaceSlashFromYen(allUser_df).TrimEnd(trimChar),
                                                    ReplaceSlashFromYen(pgfiles).TrimEnd(trimChar),
                                                    ReplaceSlashFromYen(windir).TrimEnd(trimChar),
                                                    ReplaceSlashFromYen(prodir).TrimEnd(trimChar)
                                                   })
            {
                // The appended slash keeps "C:/Program Files/" from matching "C:/Program Files
                // Data/". The folder itself and anything beneath it are refused.
                string allUserPath = str + "/";
                if (path.StartsWith(allUserPath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Existence of directory check
        /// </summary>
        /// <param name="directoryFullPath">Directory full path string.</param>
        /// <returns>Check result. true: Normal, false: Illegal</returns>
        internal static bool exists(string directoryFullPath)
        {
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return false;
            }

            return Directory.Exists(directoryFullPath);
        }

        /// <summary>
        /// Check Local Library path.
        /// </summary>
        /// <param name="directoryFullPath">Directory full path string.</param>
        /// <returns>Local Library used result. 
        /// <para>true:Local Library used.</para>
        /// <para>false:Local Library not used.</para></returns>
        internal static bool includesLocalLibrary(string directoryFullPath)
        {
            // This adds a trailing slash so that "C:\Lib" and "C:\Lib\" give the same key
            // "C:/Lib/".
            string _path = ReplaceSlashFromYen(directoryFullPath);
            if (string.IsNullOrEmpty(_path))
            {
                return false;
            }

            try
            {
                if (!_path.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    _path = _path + "/";
                }
                // Any failure of the library lookup is logged and counts as "not in use", so a
                // lookup error never blocks the folder here.
                return CDtLibraryManager.GetInstance().ContainsLibrary(_path);
            }
            catch (Selnevel.elroVo.DMS.Exception.CDtArgumentException exception)
            {
                s_logger.LogErrorException(exception);
                return false;
            }
            catch (Selnevel.elroVo.DMS.Exception.CDtXmlLoadException exception1)
            {
                s_logger.LogErrorException(exception1);
                return false;
            }
            catch (Selnevel.elroVo.DMS.Exception.CDtLibraryDuplicatedException exception2)
            {
                s_logger.LogErrorException(exception2);
                return false;
            }
            catch (System.ArgumentNullException exception3)
            {
                s_logger.LogErrorException(exception3);
                return false;
            }
            catch (System.ArgumentException exception4)
            {
                s_logger.LogErrorException(exception4);
                return false;
            }
            catch (System.Exception exception5)
            {
                s_logger.LogErrorException(exception5);
                return false;
            }
        }

        /// <summary>
        /// Checking the dircory name for whether it corresponds to the dircory name of hot folder. 
        /// </summary>
        /// <param name="directoryFullPath">Checking dircory name.</param>
        /// <returns>Check result. true:The path already registered for hot folder., false:The path is not registered for hot folder.</returns>
        internal static bool isHotFolder(string directoryFullPath)
        {
            // An empty or null path is reported as registered, so it is never accepted.
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return true;
            }

            try
            {
                string appdatalocalPath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Current);
                string xmlFilePath = appdatalocalPath + Path.DirectorySeparatorChar + "InputBar" + Path.DirectorySeparatorChar + HOTFOLDERLIST_FILENAME;

                // A missing list means no hot folders are registered.
                if (!File.Exists(xmlFilePath))
                {
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    // An XmlException from a malformed list is not caught here. It reaches
                    // GetDirectoryAccessRights, which logs it and returns None.
                    doc.Load(xmlFilePath);
                }
                catch (FileNotFoundException)
                {
                    return false;
                }
                XmlNodeList hotfolderNodeList = doc.SelectNodes("/HotFolders/HotFolder");

                if (checkAttribute(hotfolderNodeList, directoryFullPath, HOTFOLDERPATH_ATTRIBUTE))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // InputBar setting file cannot be accessed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checking the dircory name for whether it corresponds to the dircory name of send folder.
        /// </summary>
        /// <param name="directoryFullPath">Checking dircory name.</param>
        /// <returns>Check result. true:The path already registered for send folder., false:The path is not registered for send folder.</returns>
        internal static bool isSendFolder(string directoryFullPath)
        {
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return true;
            }

            try
            {
                string appdatalocalPath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Current);
                string xmlFilePath = appdatalocalPath + Path.DirectorySeparatorChar + "InputBar" + Path.DirectorySeparatorChar + SENDFOLDERLIST_FILENAME;

                // A missing list means no input folders are registered.
                if (!File.Exists(xmlFilePath))
                {
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(xmlFilePath);
                }
                catch (FileNotFoundException)
                {
                    return true;
                }
                XmlNodeList sendfolderNodeList = doc.SelectNodes("/InputButtons/InputButton");
                string networkpath = null;
                try
                {
                    string root = Directory.GetDirectoryRoot(directoryFullPath);
                    // UNC and mapped network paths are compared only in the form given. Local
                    // paths are also translated to their share path, so a folder registered
                    // through its share is found too.
                    if (directoryFullPath.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) || new DriveInfo(root).DriveType == DriveType.Network)
                    {
                        // switch to next routing process if UNC
                    }
                    else
                    {
                        // 共有を取得する
                        ManagementScope scope = new ManagementScope(@"root\cimv2");
                        scope.Connect();
                        ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Share");
                        using (ManagementObjectSearcher defShares = new ManagementObjectSearcher(scope, query))
                        {
                            networkpath = CDtDirectoryAccessRights.createDirectoryNetworkPath(defShares.Get(), directoryFullPath);
                        }
                    }
                }
                catch (ArgumentException exception)
                {
                    s_logger.LogErrorException(exception);
                }
                catch (IOException exception2)
                {
                    s_logger.LogErrorException(exception2);
                }
                catch (System.Security.SecurityException exception3)
                {
                    s_logger.LogErrorException(exception3);
                }
                catch (System.Net.Sockets.SocketException exception4)
                {
                    s_logger.LogErrorException(exception4);
                }
                catch (UnauthorizedAccessException exception5)
                {
                    s_logger.LogErrorException(exception5);
                }

                // The path given is compared first, then its share form.
                if (checkAttribute(sendfolderNodeList, directoryFullPath, SENDFOLDERPATH_ATTRIBUTE))
                {
                    return true;
                }

                if (networkpath != null && checkAttribute(sendfolderNodeList, networkpath, SENDFOLDERPATH_ATTRIBUTE))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // InputBar setting file cannot be accessed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// create network path
        /// </summary>
        /// <param name="shareFolders"></param>
        /// <param name="directoryFullPath"></param>
        /// <returns></returns>
        private static string createDirectoryNetworkPath(ManagementObjectCollection shareFolders, string directoryFullPath)
        {
            string networkpath = null;
            foreach (ManagementObject share in shareFolders)
            {
                // Shares lacking Path, Name or Type are skipped.
                if (share.Properties["Path"].Value != null && share.Properties["Name"].Value != null && share.Properties["Type"].Value != null)
                {
                    // A shared drive root such as "D:\" is trimmed to "D:", so one separator is added below.
                    string sharepath = share.Properties["Path"].Value.ToString().TrimEnd(Path.DirectorySeparatorChar);
                    string shareName = share.Properties["Name"].Value.ToString();
                    string shareType = share.Properties["Type"].Value.ToString();
                    // Shares whose Type is CINTYPE_1 are never used for translation.
                    if (!string.IsNullOrEmpty(sharepath) && !CINTYPE_1.Equals(shareType))
                    {
                        // The folder must lie strictly below the share path, so the share root
                        // itself never matches. Names ending in "$" are skipped. An empty share
                        // name makes Substring throw ArgumentOutOfRangeException, which
                        // isSendFolder logs.
                        if (directoryFullPath.StartsWith(sharepath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                            && (!(shareName.Substring(shareName.Length - 1, 1) == "$")))
                        {
                            string HostName = System.Net.Dns.GetHostName();
                            // The path below the share is appended. With share "pub" on
                            // "D:\Shared", "D:\Shared\b" gives "\\HOST\pub\b" and
                            // "D:\Shared\a\b" gives "\\HOST\pub\a\b".
                            networkpath = @"\\" + HostName + Path.DirectorySeparatorChar + shareName + Path.DirectorySeparatorChar + directoryFullPath.Substring(sharepath.Length + 1).TrimEnd(Path.DirectorySeparatorChar);
                            // The first matching share in WMI enumeration order wins.
                            break;
                        }
                    }
                }
            }

            return networkpath;
        }

        /// <summary>
        /// Checking the dircory name for whether it corresponds to the dircory name of working folder. 
        /// </summary>
        /// <param name="directoryFullPath">Checking dircory name.</param>
        /// <returns>Check result. true:The path already registered for working folder., false:The path is not registered for working folder.</returns>
        internal static bool isWorkingFolderHF(string directoryFullPath)
        {
            if (directoryFullPath == null || directoryFullPath.Length == 0)
            {
                return true;
            }

            try
            {
                string appdatalocalPath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Current);
                // One file holds both working folder kinds. Both node sets are checked below.
                string xmlFilePath = appdatalocalPath + Path.DirectorySeparatorChar + "InputBar" + Path.DirectorySeparatorChar + WORKINFOLDERHFLIST_FILENAME;

                // A missing list means no working folders are registered.
                if (!File.Exists(xmlFilePath))
                {
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(xmlFilePath);
                }
                catch (FileNotFoundException)
                {
                    return false;
                }
                XmlNodeList circularHfNodeList = doc.SelectNodes("/HotFolders/CircularHF");

                if (checkAttribute(circularHfNodeList, directoryFullPath, WORKINFOLDERHFLIST_ATTRIBUTE))
                {
                    return true;
                }

                XmlNodeList uniFlowHfNodeList = doc.SelectNodes("/HotFolders/UniFlowHF");

                if (checkAttribute(uniFlowHfNodeList, directoryFullPath, WORKINFOLDERHFLIST_ATTRIBUTE))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // InputBar setting file cannot be accessed.
                return true;
            }

            return false;
        }              

        /// <summary>
        /// Checking the access rights of the Error folder and of the Move folder, where they exist.
        /// </summary>
        /// <param name="directoryFullPath"></param>
        /// <returns></returns>
        internal static bool isEnableHotFolder(string directoryFullPath)
        {
            if(string.IsNullOrEmpty(directoryFullPath))
            {
                return false;
            }

            if (!ReplaceSlashFromYen(directoryFullPath).EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                // This ensures a trailing separator, so "C:\Lib" leads to "C:\Lib\Error" rather
                // than "C:\LibError".
                directoryFullPath = directoryFullPath + Path.DirectorySeparatorChar;
            }

            // Subfolders that do not exist pass. Only an existing Error or Move folder that fails
            // the ACL check rejects the folder.
            if (Directory.Exists(directoryFullPath + @"Error"))
            {
                bool isEnable = CDtDirectoryAccessRights.EnableACL(directoryFullPath + @"Error");

                if (!isEnable)
                {
                    return false;
                }
            }

            if (Directory.Exists(directoryFullPath + @"Move"))
            {
                bool isEnable = CDtDirectoryAccessRights.EnableACL(directoryFullPath + @"Move");

                if (!isEnable)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compare path string specified in the property folder of type XmlNodeList and path string between arguments. 
        /// </summary>
        /// <param name="i_folderNodeList">type XmlNodeList</param>
        /// <param name="i_dirctoryPath">arguments path string</param>
        /// <param name="i_elementName">property folder</param>
        /// <returns>Compare result. true:Property folder contains specified path string., false:Property folder does not contains specified path string.</returns>
        private static bool checkAttribute(XmlNodeList i_folderNodeList, string i_dirctoryPath, string i_elementName)
        {
            // Paths are compared case-insensitively after backslashes become slashes, with no
            // trailing-slash trimming. So "C:\Lib" does not match a stored "C:\Lib\".
            string dirctoryPath = ReplaceSlashFromYen(i_dirctoryPath);
            for (int i = 0; i < i_folderNodeList.Count; i++)
            {
                foreach (XmlAttribute attr in i_folderNodeList.Item(i).Attributes)
                {
                    // Attribute names also match case-insensitively. Any node carrying a matching
                    // value is enough.
                    if (attr.Name.Equals(i_elementName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (ReplaceSlashFromYen(attr.Value).Equals(dirctoryPath, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
