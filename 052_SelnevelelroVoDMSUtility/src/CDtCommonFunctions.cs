using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Functions shared by the DMS connectors, the library manager and the DB manager: path and
    /// cabinet-id conversion, the library hash, plug-in loading, library type checks, file system
    /// queries and the fax value conversions.
    /// </summary>
    public static partial class CDtCommonFunctions
    {
        #region 定数
        /// <summary>
        /// Name of the file system whose change events a library can watch.
        /// </summary>
        public const string EVENT_NOTIFY_FILESYSTEM_NAME = "NTFS";

        /// <summary>
        /// Name of the FAT32 file system.
        /// </summary>
        public const string FILESYSTEM_NAME_FAT32 = "FAT32";

        /// <summary>
        /// Scheme part of a cabinet id.
        /// </summary>
        private const string FILE_SCHEME = "file:";

        /// <summary>
        /// Protocol handler assembly file of the Therefore library.
        /// </summary>
        private const string PROTOCOL_JUDGE_STR_THEREFORE = "elroVo.DMS.ProtocolHandlerTherefore.dll";

        /// <summary>
        /// Protocol handler assembly file of the SharePoint library.
        /// </summary>
        private const string PROTOCOL_JUDGE_STR_SHAREPOINT = "elroVo.DMS.ProtocolHandlerNewDM.dll";

        /// <summary>
        /// Library mode of an SMB library whose folder list comes from the DB manager's database.
        /// </summary>
        private const int LIBRARY_MODE_USED_DB = 1;

        /// <summary>
        /// Folder name of the network recycle bin of a library.
        /// </summary>
        private const string NETWORK_RECYCLEBIN_NAME = "$Recycler.DT";

        /// <summary>
        /// Number of items in one A-Box folder from which the folder is full.
        /// </summary>
        private const int ABOX_ITEM_MAX_COUNT = 1000;

        /// <summary>
        /// Win32 error codes of a full disk.
        /// </summary>
        private const int ERROR_HANDLE_DISK_FULL = 0x27;
        private const int ERROR_DISK_FULL = 0x70;
        #endregion

        #region メンバ変数
        /// <summary>
        /// ログ出力クラス
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        #endregion

        #region パス変換
        /// <summary>
        /// Replaces each directory separator of the platform ("\" on Windows) with "/".
        /// </summary>
        /// <param name="i_value">path</param>
        /// <returns>path written with "/"</returns>
        public static string ReplaceSlashFromEn(string i_value)
        {
            if (string.IsNullOrEmpty(i_value))
            {
                return i_value;
            }
            return i_value.Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>
        /// Replaces each "/" with the directory separator of the platform ("\" on Windows).
        /// </summary>
        /// <param name="i_value">path</param>
        /// <returns>path written with the platform separator</returns>
        public static string ReplaceEnFromSlash(string i_value)
        {
            if (string.IsNullOrEmpty(i_value))
            {
                return i_value;
            }
            return i_value.Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Converts a local path to the cabinet id form: "C:\lib" gives "file:///C:/lib",
        /// "\\server\share" gives "file://server/share". A value that already is a cabinet id is
        /// returned unchanged. The id is not escaped.
        /// </summary>
        /// <param name="i_localPath">local path</param>
        /// <returns>cabinet id</returns>
        public static string ConvertFromLocalPathToCabinetId(string i_localPath)
        {
            if (string.IsNullOrEmpty(i_localPath)
                || i_localPath.StartsWith(FILE_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                return i_localPath;
            }

            string path = ReplaceSlashFromEn(i_localPath);
            if (path.StartsWith("//", StringComparison.Ordinal))
            {
                // UNC path: the server becomes the host.
                return FILE_SCHEME + path;
            }
            if (path.StartsWith("/", StringComparison.Ordinal))
            {
                // Rooted path without a drive.
                return FILE_SCHEME + "//" + path;
            }
            return FILE_SCHEME + "///" + path;
        }

        /// <summary>
        /// Converts a cabinet id to a local path: "file:///C:/lib" gives "C:\lib",
        /// "file://server/share" gives "\\server\share". A value without the scheme (a local path,
        /// or the "C:/lib" and "//server/share" forms that follow "file:" in a search item url) has
        /// only its separators converted.
        /// </summary>
        /// <param name="i_cabinetId">cabinet id</param>
        /// <returns>local path</returns>
        public static string ConvertFromCabinetIdToLocalPath(string i_cabinetId)
        {
            if (string.IsNullOrEmpty(i_cabinetId))
            {
                return i_cabinetId;
            }

            string path = i_cabinetId;
            if (path.StartsWith(FILE_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(FILE_SCHEME.Length);
                if (path.StartsWith("///", StringComparison.Ordinal))
                {
                    path = path.Substring(3);
                    // Without a drive the path is rooted ("file:///tmp/lib" gives "/tmp/lib").
                    if (!(path.Length >= 2 && path[1] == ':'))
                    {
                        path = "/" + path;
                    }
                }
            }
            return ReplaceEnFromSlash(path);
        }

        /// <summary>
        /// Returns the local path of a uri string, with its fragment kept.
        /// </summary>
        /// <param name="i_value">uri string</param>
        /// <returns>local path</returns>
        /// <see cref="Uri.LocalPath"/>
        public static string GetLocalUriString(string i_value)
        {
            return GetLocalUriString(new Uri(i_value));
        }

        /// <summary>
        /// Returns the local path of a uri. Uri.LocalPath drops everything from a "#" on, so the
        /// fragment of the original string is appended again.
        /// </summary>
        /// <param name="i_uri">uri</param>
        /// <returns>local path, or an empty string for null</returns>
        /// <see cref="Uri.LocalPath"/>
        public static string GetLocalUriString(Uri i_uri)
        {
            if (i_uri == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(i_uri.Fragment))
            {
                return i_uri.LocalPath;
            }

            string wholePath = i_uri.OriginalString;
            int startIndexOfFragment = wholePath.IndexOf("#", StringComparison.OrdinalIgnoreCase);
            return i_uri.LocalPath + (startIndexOfFragment == -1 ? string.Empty : wholePath.Substring(startIndexOfFragment));
        }

        /// <summary>
        /// Returns the root directory of the plug-in folders (the install folder), ending with a
        /// directory separator.
        /// </summary>
        /// <returns>root directory path</returns>
        public static string GetRootDirectoryPath()
        {
            string installPath = CIwAppEnvironment.GetInstallPath();
            if (!string.IsNullOrEmpty(installPath)
                && !installPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                installPath += Path.DirectorySeparatorChar;
            }
            return installPath;
        }
        #endregion

        #region ライブラリ
        /// <summary>
        /// Returns the hash that names a library (its database, its settings entry). Every form of
        /// one library root gives the same hash: cabinet id or local path, "\" or "/", with or
        /// without a trailing separator, in any case. The hash is the 64-bit FNV-1a value of the
        /// upper-cased "/" form, as 16 hexadecimal digits, so it is the same in every process.
        /// </summary>
        /// <param name="i_libraryPath">library root path (cabinet id or local path)</param>
        /// <returns>hash string; empty for a null or empty path</returns>
        public static string GetCabinetsHashCode(string i_libraryPath)
        {
            if (string.IsNullOrEmpty(i_libraryPath))
            {
                return string.Empty;
            }

            string key = ReplaceSlashFromEn(ConvertFromCabinetIdToLocalPath(i_libraryPath));
            // A drive root such as "C:/" keeps its slash.
            if (!key.EndsWith(":/", StringComparison.Ordinal) && key.Length > 1)
            {
                key = key.TrimEnd('/');
            }
            key = key.ToUpperInvariant();

            ulong hash = 14695981039346656037UL;
            foreach (byte b in Encoding.UTF8.GetBytes(key))
            {
                hash ^= b;
                hash *= 1099511628211UL;
            }
            return hash.ToString("X16", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether the protocol handler assembly file is the SMB library's.
        /// </summary>
        /// <param name="i_protoclolHandlerAssemblyFile">protocol handler assembly file</param>
        /// <returns>true for an SMB library</returns>
        public static bool IsSMBLibrary(string i_protoclolHandlerAssemblyFile)
        {
            return string.Equals(CDtDbmPluginProperties.PROTOCOL_JUDGE_STR_SMB, i_protoclolHandlerAssemblyFile, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the protocol handler assembly file is the Therefore library's.
        /// </summary>
        /// <param name="i_protoclolHandlerAssemblyFile">protocol handler assembly file</param>
        /// <returns>true for a Therefore library</returns>
        public static bool IsThereforeLibrary(string i_protoclolHandlerAssemblyFile)
        {
            return string.Equals(PROTOCOL_JUDGE_STR_THEREFORE, i_protoclolHandlerAssemblyFile, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the protocol handler assembly file is the SharePoint library's.
        /// </summary>
        /// <param name="i_protoclolHandlerAssemblyFile">protocol handler assembly file</param>
        /// <returns>true for a SharePoint library</returns>
        public static bool IsSharePointLibrary(string i_protoclolHandlerAssemblyFile)
        {
            return string.Equals(PROTOCOL_JUDGE_STR_SHAREPOINT, i_protoclolHandlerAssemblyFile, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the library mode is the one that uses the DB manager's database.
        /// </summary>
        /// <param name="i_libraryMode">library mode</param>
        /// <returns>true when the database is used</returns>
        public static bool IsUsedDBMode(int i_libraryMode)
        {
            return i_libraryMode == LIBRARY_MODE_USED_DB;
        }

        /// <summary>
        /// Whether the library is an SMB library that uses the DB manager's database.
        /// </summary>
        /// <param name="i_protoclolHandlerAssemblyFile">protocol handler assembly file</param>
        /// <param name="i_libraryMode">library mode</param>
        /// <returns>true for an SMB library in the database mode</returns>
        public static bool IsSMBUsedDBLibrary(string i_protoclolHandlerAssemblyFile, int i_libraryMode)
        {
            return IsSMBLibrary(i_protoclolHandlerAssemblyFile) && IsUsedDBMode(i_libraryMode);
        }

        /// <summary>
        /// Whether two cabinet ids lie in the same repository (drive or network share), so that an
        /// item can be moved between them directly.
        /// </summary>
        /// <param name="i_sourceCabinetId">cabinet id of the source</param>
        /// <param name="i_destCabinetId">cabinet id of the destination</param>
        /// <returns>true when both have the same root</returns>
        public static bool IsSameReposForDirectReference(string i_sourceCabinetId, string i_destCabinetId)
        {
            if (string.IsNullOrEmpty(i_sourceCabinetId) || string.IsNullOrEmpty(i_destCabinetId))
            {
                return false;
            }
            string sourceRoot = Path.GetPathRoot(ConvertFromCabinetIdToLocalPath(i_sourceCabinetId));
            string destRoot = Path.GetPathRoot(ConvertFromCabinetIdToLocalPath(i_destCabinetId));
            if (string.IsNullOrEmpty(sourceRoot) || string.IsNullOrEmpty(destRoot))
            {
                return false;
            }
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            return string.Equals(sourceRoot.TrimEnd(separators), destRoot.TrimEnd(separators), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the location lies in the network recycle bin folder of a library.
        /// </summary>
        /// <param name="i_location">item location (cabinet id)</param>
        /// <returns>true inside the recycle bin folder</returns>
        public static bool isNetworkRecycleBinPathCheck(string i_location)
        {
            if (string.IsNullOrEmpty(i_location))
            {
                return false;
            }
            string path = ReplaceSlashFromEn(ConvertFromCabinetIdToLocalPath(i_location));
            return path.Split('/').Any(x => string.Equals(x, NETWORK_RECYCLEBIN_NAME, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether an A-Box folder holds the maximum number of items (files and folders).
        /// </summary>
        /// <param name="i_directoryPath">folder path</param>
        /// <returns>true when the folder is full</returns>
        public static bool IsAboxItemMaxCountOver(string i_directoryPath)
        {
            return Directory.GetFileSystemEntries(i_directoryPath).Length >= ABOX_ITEM_MAX_COUNT;
        }

        /// <summary>
        /// Whether the folder is under access control (its ACL can be read and has entries) and
        /// the ACL lets the current user write to it.
        /// </summary>
        /// <param name="i_directoryFullPath">folder path</param>
        /// <returns>true when the folder is access controlled and writable</returns>
        public static bool EnableACL(string i_directoryFullPath)
        {
            try
            {
                AuthorizationRuleCollection rules = Directory.GetAccessControl(i_directoryFullPath, AccessControlSections.Access)
                    .GetAccessRules(true, true, typeof(SecurityIdentifier));
                if (rules.Count == 0)
                {
                    return false;
                }

                WindowsIdentity current = WindowsIdentity.GetCurrent();
                FileSystemRights allow = 0;
                FileSystemRights deny = 0;
                foreach (FileSystemAccessRule rule in rules)
                {
                    // A rule that only passes to children does not apply to the folder itself.
                    if ((rule.PropagationFlags & PropagationFlags.InheritOnly) != 0)
                    {
                        continue;
                    }
                    if (current.User.Equals(rule.IdentityReference) || current.Groups.Contains(rule.IdentityReference))
                    {
                        if (rule.AccessControlType == AccessControlType.Allow)
                        {
                            allow |= rule.FileSystemRights;
                        }
                        else
                        {
                            deny |= rule.FileSystemRights;
                        }
                    }
                }
                FileSystemRights granted = allow & ~deny;
                return (granted & FileSystemRights.Write) == FileSystemRights.Write;
            }
            catch (System.Exception ex)
            {
                // A file system without ACLs, or a folder whose ACL cannot be read.
                s_logger.LogErrorException(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the host data of a path whose scheme the plug-in supports: the host of the path
        /// resolved, within the timeout, to its names and addresses.
        /// </summary>
        /// <param name="i_path">path (uri)</param>
        /// <param name="i_timeout">timeout of the name resolution in milliseconds</param>
        /// <param name="i_supportUriSchemes">uri schemes the plug-in supports</param>
        /// <param name="i_pluginId">plug-in id put in the host data</param>
        /// <returns>host data; null when the path is no uri of a supported scheme</returns>
        public static CDtHostData GetHostDataForUri(string i_path, int i_timeout, string[] i_supportUriSchemes, string i_pluginId)
        {
            Uri uri = null;
            if (string.IsNullOrEmpty(i_path) || i_supportUriSchemes == null
                || !Uri.TryCreate(i_path, UriKind.Absolute, out uri)
                || !i_supportUriSchemes.Contains(uri.Scheme, StringComparer.OrdinalIgnoreCase))
            {
                return null;
            }

            CDtHostData hostData = new CDtHostData();
            hostData.PluginID = i_pluginId;

            string host = uri.DnsSafeHost;
            if (string.IsNullOrEmpty(host))
            {
                // A local path has no host to resolve.
                hostData.Status = DtHostConvertStatus.Failed;
                return hostData;
            }
            hostData.HostList.Add(host);

            Task<IPHostEntry> resolve = Task.Factory.StartNew(() => Dns.GetHostEntry(host));
            try
            {
                if (!resolve.Wait(i_timeout))
                {
                    hostData.Status = DtHostConvertStatus.Timeout;
                    return hostData;
                }
            }
            catch (AggregateException ex)
            {
                System.Exception cause = ex.InnerException;
                s_logger.LogErrorException(cause);
                hostData.OccurredExcepton = cause;
                SocketException socketException = cause as SocketException;
                // Only an answer that the host does not exist is final; anything else may pass.
                if (socketException != null
                    && (socketException.SocketErrorCode == SocketError.HostNotFound || socketException.SocketErrorCode == SocketError.NoData))
                {
                    hostData.Status = DtHostConvertStatus.Failed;
                }
                else
                {
                    hostData.Status = DtHostConvertStatus.TryAgain;
                }
                return hostData;
            }

            IPHostEntry entry = resolve.Result;
            IEnumerable<string> names = new string[] { entry.HostName }
                .Concat(entry.Aliases)
                .Concat(entry.AddressList.Select(x => x.ToString()));
            foreach (string name in names)
            {
                if (!string.IsNullOrEmpty(name) && !hostData.HostList.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    hostData.HostList.Add(name);
                }
            }
            hostData.Status = DtHostConvertStatus.Success;
            return hostData;
        }
        #endregion

        #region プラグイン
        /// <summary>
        /// Creates an instance of a plug-in type. The plug-ins are built into the core library, so
        /// a type found there is used; otherwise the type is taken from the assembly file.
        /// </summary>
        /// <param name="i_assemblyPath">path of the plug-in assembly file</param>
        /// <param name="i_typeName">full name of the plug-in type</param>
        /// <returns>plug-in instance</returns>
        /// <exception cref="FileNotFoundException">neither the core nor an assembly file holds the type</exception>
        public static object LoadPluginObject(string i_assemblyPath, string i_typeName)
        {
            s_logger.LogFunctionStart(CIwLogger.GetMethodName("LoadPluginObject"), "i_assemblyPath={0}, i_typeName={1}", i_assemblyPath, i_typeName);
            try
            {
                Type type = typeof(CDtCommonFunctions).Assembly.GetType(i_typeName, false);
                if (type == null)
                {
                    if (!File.Exists(i_assemblyPath))
                    {
                        throw new FileNotFoundException("Plug-in assembly not found. type=" + i_typeName, i_assemblyPath);
                    }
                    type = Assembly.LoadFrom(i_assemblyPath).GetType(i_typeName, true);
                }
                return Activator.CreateInstance(type);
            }
            finally
            {
                s_logger.LogFunctionEnd(CIwLogger.GetMethodName("LoadPluginObject"));
            }
        }

        /// <summary>
        /// Loads a plug-in assembly file. Without the file there is nothing to load: the plug-ins
        /// built into the core library are loaded with it.
        /// </summary>
        /// <param name="i_assemblyPath">path of the plug-in assembly file</param>
        public static void LoadPlugin(string i_assemblyPath)
        {
            if (i_assemblyPath == null)
            {
                throw new ArgumentNullException("i_assemblyPath");
            }
            if (File.Exists(i_assemblyPath))
            {
                Assembly.LoadFrom(i_assemblyPath);
            }
        }

        /// <summary>
        /// Gets a type from its full name, searching mscorlib and every loaded assembly.
        /// </summary>
        /// <param name="i_typeName">full type name</param>
        /// <returns>type, or null for an unknown name</returns>
        public static Type GetTypeFromTypeName(string i_typeName)
        {
            if (string.IsNullOrEmpty(i_typeName))
            {
                return null;
            }
            Type type = Type.GetType(i_typeName);
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(i_typeName);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            return type;
        }
        #endregion

        #region ファイル
        /// <summary>
        /// Saves XML data to a file.
        /// </summary>
        /// <param name="i_data">XML data</param>
        /// <param name="i_filePath">file path</param>
        public static void SaveXmlFile(byte[] i_data, string i_filePath)
        {
            CIwFile.Save(i_data, i_filePath);
        }

        /// <summary>
        /// Saves an XML document to a file.
        /// </summary>
        /// <param name="i_document">XML document</param>
        /// <param name="i_filePath">file path</param>
        public static void SaveXmlFile(XmlDocument i_document, string i_filePath)
        {
            CIwFile.Save(i_document, i_filePath);
        }

        /// <summary>
        /// Gets the file system information of the volume of a path.
        /// </summary>
        /// <param name="i_path">path (cabinet id or local path)</param>
        /// <returns>file system information; null when it cannot be read</returns>
        public static CDtFileSystemData GetFileSystemName(string i_path)
        {
            try
            {
                string root = Path.GetPathRoot(ConvertFromCabinetIdToLocalPath(i_path));
                if (string.IsNullOrEmpty(root))
                {
                    return null;
                }
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    root += Path.DirectorySeparatorChar;
                }

                StringBuilder volumeName = new StringBuilder(NativeMethods.MAX_PATH + 1);
                StringBuilder fileSystemName = new StringBuilder(NativeMethods.MAX_PATH + 1);
                uint serialNumber;
                uint maxComponentLength;
                uint fileSystemFlags;
                if (!NativeMethods.GetVolumeInformation(root, volumeName, volumeName.Capacity, out serialNumber,
                    out maxComponentLength, out fileSystemFlags, fileSystemName, fileSystemName.Capacity))
                {
                    s_logger.LogWarning("GetVolumeInformation failed. root={0}, error={1}", root, Marshal.GetLastWin32Error());
                    return null;
                }
                return new CDtFileSystemData(fileSystemName.ToString(), volumeName.ToString(), serialNumber, (DtFileSystemFeature)fileSystemFlags);
            }
            catch (System.Exception ex)
            {
                s_logger.LogErrorException(ex);
                return null;
            }
        }

        /// <summary>
        /// Whether an exception was caused by a full disk.
        /// </summary>
        /// <param name="i_exception">exception</param>
        /// <returns>true for a full disk</returns>
        public static bool IsDiskFullCause(System.Exception i_exception)
        {
            // The low 16 bits of a Win32-derived HRESULT hold the Win32 error code.
            int errorCode = Marshal.GetHRForException(i_exception) & 0xFFFF;
            return errorCode == ERROR_DISK_FULL || errorCode == ERROR_HANDLE_DISK_FULL;
        }

        /// <summary>
        /// Checks that the drive of the destination has room for the source file.
        /// </summary>
        /// <param name="i_sourceFile">source file</param>
        /// <param name="i_destPath">destination path</param>
        /// <exception cref="CDtDiskFullException">the free space is smaller than the file</exception>
        public static void CheckDiskFreeSpace(FileInfo i_sourceFile, string i_destPath)
        {
            long freeSpace = CIwFile.GetFreeSpace(i_destPath);
            if (freeSpace < i_sourceFile.Length)
            {
                throw CDtDiskFullException.NewInstance(string.Format(CultureInfo.InvariantCulture,
                    "Not enough free space. source={0}, size={1}, dest={2}, free={3}", i_sourceFile.FullName, i_sourceFile.Length, i_destPath, freeSpace), null);
            }
        }

        /// <summary>
        /// Decides whether a failed try is tried again: below the maximum count it waits and
        /// returns true.
        /// </summary>
        /// <param name="i_count">number of the try (from 0)</param>
        /// <param name="i_maxCount">number of the last try</param>
        /// <param name="i_waitTime">wait before the next try in milliseconds</param>
        /// <returns>true when another try follows</returns>
        public static bool RetryCehck(int i_count, int i_maxCount, int i_waitTime)
        {
            if (i_count < i_maxCount)
            {
                Thread.Sleep(i_waitTime);
                return true;
            }
            return false;
        }
        #endregion

        #region FAX変換
        /// <summary>
        /// Converts a stored fax status value; an undeclared value gives None.
        /// </summary>
        /// <param name="i_status">status value</param>
        /// <returns>fax status</returns>
        public static DtFaxStatus ConvertToStatus(long i_status)
        {
            if (i_status < int.MinValue || i_status > int.MaxValue || !Enum.IsDefined(typeof(DtFaxStatus), (int)i_status))
            {
                return DtFaxStatus.None;
            }
            return (DtFaxStatus)(int)i_status;
        }

        /// <summary>
        /// Converts the statuses of the recipients of a fax job to the status of the job: the
        /// first of Processing, NG, Cancel, Unknown, NoResult and OK that a recipient has; None
        /// without recipients.
        /// </summary>
        /// <param name="i_statusList">status values of the recipients</param>
        /// <returns>fax status of the job</returns>
        public static DtFaxStatus ConvertToStatus(IList<long> i_statusList)
        {
            if (i_statusList == null)
            {
                return DtFaxStatus.None;
            }
            IList<DtFaxStatus> statuses = i_statusList.Select(x => ConvertToStatus(x)).ToList();
            foreach (DtFaxStatus status in new DtFaxStatus[] { DtFaxStatus.Processing, DtFaxStatus.NG, DtFaxStatus.Cancel, DtFaxStatus.Unknown, DtFaxStatus.NoResult, DtFaxStatus.OK })
            {
                if (statuses.Contains(status))
                {
                    return status;
                }
            }
            return DtFaxStatus.None;
        }

        /// <summary>
        /// Converts the paper sizes of the pages of a fax to the paper size of the document: the
        /// cover sheet pages at the start are left out; one size for all other pages gives that
        /// size, several sizes give Mixture.
        /// </summary>
        /// <param name="i_imageSizes">paper size value of each page</param>
        /// <param name="i_coverSheetCount">number of cover sheet pages</param>
        /// <returns>paper size</returns>
        public static DtPaperSize ConvertToPaperSize(IList<long> i_imageSizes, int i_coverSheetCount)
        {
            if (i_imageSizes == null)
            {
                return DtPaperSize.None;
            }
            IList<long> sizes = i_imageSizes.Skip(Math.Max(i_coverSheetCount, 0)).Distinct().ToList();
            if (sizes.Count == 0)
            {
                return DtPaperSize.None;
            }
            if (sizes.Count > 1)
            {
                return DtPaperSize.Mixture;
            }
            long size = sizes[0];
            if (size < int.MinValue || size > int.MaxValue || !Enum.IsDefined(typeof(DtPaperSize), (int)size))
            {
                return DtPaperSize.None;
            }
            return (DtPaperSize)(int)size;
        }

        /// <summary>
        /// Converts a stored fax protocol value; an undeclared value gives None.
        /// </summary>
        /// <param name="i_protocol">protocol value</param>
        /// <returns>fax protocol</returns>
        public static DtFaxProtocol ConvertToProtocol(int i_protocol)
        {
            return Enum.IsDefined(typeof(DtFaxProtocol), i_protocol) ? (DtFaxProtocol)i_protocol : DtFaxProtocol.None;
        }

        /// <summary>
        /// Converts a stored fax number type value; an undeclared value gives None.
        /// </summary>
        /// <param name="i_numberType">number type value</param>
        /// <returns>fax number type</returns>
        public static DtFaxNumberType ConvertToNumberType(int i_numberType)
        {
            return Enum.IsDefined(typeof(DtFaxNumberType), i_numberType) ? (DtFaxNumberType)i_numberType : DtFaxNumberType.None;
        }
        #endregion

        #region NativeMethods
        /// <summary>
        /// Win32 functions.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Maximum length of a path.
            /// </summary>
            internal const int MAX_PATH = 260;

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool GetVolumeInformation(
                string lpRootPathName,
                StringBuilder lpVolumeNameBuffer,
                int nVolumeNameSize,
                out uint lpVolumeSerialNumber,
                out uint lpMaximumComponentLength,
                out uint lpFileSystemFlags,
                StringBuilder lpFileSystemNameBuffer,
                int nFileSystemNameSize);
        }
        #endregion
    }
}
