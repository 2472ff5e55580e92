using Microsoft.Win32;
using Selnevel.elroVo.Common.Utility;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Xml.Linq;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// Helpers of the Therefore category classes: argument checks, value conversions, the installed
    /// Therefore version, the name restriction and the mapping of Therefore COM errors.
    /// </summary>
    internal static class CDtThereforeUtil
    {
        #region Private Constants

        /// <summary>
        /// Class ID of the Therefore server object (TheServer), as CDtCategoryV1 creates it.
        /// </summary>
        private const string THESERVER_CLSID = "{53B7FD68-3975-48E6-9447-EB4A6E782238}";

        /// <summary>
        /// Embedded resource holding the Therefore name restriction (same as CDtThereforeUtility's).
        /// </summary>
        private const string RESTRICT_FILE_RESOURCE = "Selnevel.elroVo.Common.Therefore.NameRestrict.xml";

        /// <summary>HRESULT E_ABORT: the operation was cancelled (by the user in a Therefore dialog).</summary>
        private const int E_ABORT = unchecked((int)0x80004004);

        /// <summary>HRESULT E_ACCESSDENIED.</summary>
        private const int E_ACCESSDENIED = unchecked((int)0x80070005);

        /// <summary>HRESULT REGDB_E_CLASSNOTREG: the Therefore client is not registered.</summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>HRESULT RPC_S_SERVER_UNAVAILABLE: the Therefore server cannot be reached.</summary>
        private const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);

        /// <summary>HRESULT RPC_S_CALL_FAILED: the call to the server broke off.</summary>
        private const int RPC_S_CALL_FAILED = unchecked((int)0x800706BE);

        /// <summary>HRESULT RPC_E_DISCONNECTED: the server went away.</summary>
        private const int RPC_E_DISCONNECTED = unchecked((int)0x80010108);

        #endregion

        #region Private Fields

        /// <summary>
        /// The name restriction, read once from the resource.
        /// </summary>
        private static string s_nameRestrict;

        /// <summary>
        /// Lock for s_nameRestrict.
        /// </summary>
        private static readonly object s_lock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Version of the installed Therefore client: the file version of the registered server object.
        /// </summary>
        /// <exception cref="CDtThereforeException">THEREFORE_NOT_INSTALLED when it is not registered,
        /// THEREFORE_REG_ACCESS_ERROR when the registration cannot be read.</exception>
        internal static Version ThereforeVersion
        {
            get
            {
                string serverPath = null;
                try
                {
                    foreach (string serverKind in new[] { "InprocServer32", "LocalServer32" })
                    {
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + THESERVER_CLSID + @"\" + serverKind))
                        {
                            if (key != null)
                            {
                                serverPath = key.GetValue(string.Empty) as string;
                            }
                        }
                        if (!string.IsNullOrEmpty(serverPath))
                        {
                            break;
                        }
                    }
                }
                catch (Exception e) when (e is SecurityException || e is UnauthorizedAccessException || e is IOException)
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_REG_ACCESS_ERROR, e.Message, e);
                }

                // A LocalServer32 entry may carry arguments after the program path.
                serverPath = (serverPath ?? string.Empty).Trim();
                if (serverPath.StartsWith("\"", StringComparison.Ordinal))
                {
                    int end = serverPath.IndexOf('"', 1);
                    serverPath = (end > 0) ? serverPath.Substring(1, end - 1) : serverPath.Trim('"');
                }
                serverPath = Environment.ExpandEnvironmentVariables(serverPath);
                if (string.IsNullOrEmpty(serverPath) || !File.Exists(serverPath))
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_NOT_INSTALLED, "Therefore is not installed.");
                }

                FileVersionInfo info = FileVersionInfo.GetVersionInfo(serverPath);
                return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
            }
        }

        /// <summary>
        /// The Therefore name restriction (XML), from the embedded resource.
        /// </summary>
        /// <exception cref="CDtThereforeException">UNKNOWN_ERROR when the resource cannot be read.</exception>
        internal static string ThereforeNameRestrict
        {
            get
            {
                lock (s_lock)
                {
                    if (s_nameRestrict == null)
                    {
                        Stream stream = Assembly.GetAssembly(typeof(CDtThereforeUtil)).GetManifestResourceStream(RESTRICT_FILE_RESOURCE);
                        if (stream == null)
                        {
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, "name restriction not found: " + RESTRICT_FILE_RESOURCE);
                        }
                        using (TextReader reader = new StreamReader(stream))
                        {
                            XDocument document = XDocument.Load(reader, LoadOptions.PreserveWhitespace);
                            s_nameRestrict = ((document.Declaration == null) ? string.Empty : document.Declaration.ToString()) + document.ToString();
                        }
                    }
                    return s_nameRestrict;
                }
            }
        }

        /// <summary>
        /// The Therefore name restriction as restriction data.
        /// </summary>
        internal static CDtRestrictData NameRestrictData
        {
            get
            {
                return new CDtRestrictData(ThereforeNameRestrict);
            }
        }

        #endregion

        #region Argument checks

        /// <summary>
        /// Throws NULL_PARAMETER when the argument is null.
        /// </summary>
        internal static void ValidateNullArgument(string name, object value)
        {
            if (value == null)
            {
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.NULL_PARAMETER, name + " is null.");
            }
        }

        /// <summary>
        /// Checks a file to upload: NULL_PARAMETER when null, INVALID_PARAMETER when not a full path,
        /// FILE_NOT_FOUND when the file does not exist.
        /// </summary>
        internal static void ValidateFilePath(string filePath)
        {
            ValidateNullArgument("filePath", filePath);
            if (!Path.IsPathRooted(filePath))
            {
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "filePath is not a full path.");
            }
            if (!File.Exists(filePath))
            {
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.FILE_NOT_FOUND, "file not found: " + filePath);
            }
        }

        #endregion

        #region Conversions

        /// <summary>
        /// A document or version number given as text; INVALID_PARAMETER when it is not one.
        /// </summary>
        internal static int ConvertToInt32ForDocNo(string docNo)
        {
            int result;
            if (!int.TryParse(docNo, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid number: " + docNo);
            }
            return result;
        }

        /// <summary>
        /// A document number as text.
        /// </summary>
        internal static string ConvertToStringForDocNo(int docNo)
        {
            return docNo.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null as an empty string.
        /// </summary>
        internal static string ReplaceNullWithEmptyString(string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>
        /// Null as the text "null" (for the log).
        /// </summary>
        internal static string ReplaceNullWithNullString(string value)
        {
            return value ?? "null";
        }

        /// <summary>
        /// The text with its line feeds removed.
        /// </summary>
        internal static string DeleteLineFeed(string value)
        {
            return (value == null) ? null : value.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        /// <summary>
        /// A date and time from Therefore, which keeps UTC, marked as UTC.
        /// </summary>
        internal static DateTime ChangeKindUtcForDateTime(DateTime value)
        {
            return DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// A UTC date and time as local time, as Therefore takes index values; a local value is kept.
        /// </summary>
        internal static DateTime ConvertUtcToLocal(DateTime value)
        {
            return (value.Kind == DateTimeKind.Local) ? value : DateTime.SpecifyKind(value, DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>
        /// The deletion times of recycle bin items as the day range of a recycle bin query (the query
        /// compares days): each bound becomes its day; a missing bound stays open.
        /// </summary>
        internal static void ChangeDateTimeForRecycleBin(ref DateTime? from, ref DateTime? to)
        {
            if (from.HasValue)
            {
                from = DateTime.SpecifyKind(from.Value.Date, from.Value.Kind);
            }
            if (to.HasValue)
            {
                to = DateTime.SpecifyKind(to.Value.Date, to.Value.Kind);
            }
        }

        /// <summary>
        /// A colour written as "#AARRGGBB" (as ConvertValueForTherefore writes it) or "#RRGGBB".
        /// </summary>
        internal static Color ConvertToColor(string value)
        {
            string hex = value.Trim().TrimStart('#');
            uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length <= 6)
            {
                argb |= 0xFF000000u;
            }
            return Color.FromArgb(unchecked((int)argb));
        }

        #endregion

        #region Environment

        /// <summary>
        /// Language (LCID) of the user interface, which Therefore answers in.
        /// </summary>
        internal static int GetCurrentLocaleID()
        {
            return CultureInfo.CurrentUICulture.LCID;
        }

        /// <summary>
        /// Name of the tenant connected to. The category connects without a tenant alias (Connect is
        /// always given an empty alias), so it is on the server's default tenant, whose name is empty.
        /// </summary>
        internal static string GetTenantName()
        {
            return string.Empty;
        }

        #endregion

        #region Error mapping

        /// <summary>
        /// The error kind a Therefore COM error has wherever it occurs: the client not installed, the
        /// server not reachable, access denied. Null for any other error.
        /// </summary>
        internal static CDtThereforeException ConvertToCDtThereforeException_Must(COMException comEx)
        {
            switch (comEx.ErrorCode)
            {
                case REGDB_E_CLASSNOTREG:
                    return new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_NOT_INSTALLED, comEx.Message, comEx);
                case RPC_S_SERVER_UNAVAILABLE:
                case RPC_S_CALL_FAILED:
                case RPC_E_DISCONNECTED:
                    return new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_TIMEOUT, comEx.Message, comEx);
                case E_ACCESSDENIED:
                    return new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, comEx.Message, comEx);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The error kind of a Therefore COM error of an operation the user can break off: cancelled in
        /// a Therefore dialog. Null for any other error.
        /// </summary>
        internal static CDtThereforeException ConvertToCDtThereforeException_Should(COMException comEx)
        {
            if (comEx.ErrorCode == E_ABORT)
            {
                return new CDtThereforeException(CDtThereforeException.ErrorKind.USER_CANCEL, comEx.Message, comEx);
            }
            return null;
        }

        #endregion

        #region ActiveWindow

        /// <summary>
        /// Brings a dialog that Therefore opens on the calling thread (logon, index data, check-in
        /// comment) to the front while the call that opens it runs: DoAsync starts watching, Dispose
        /// stops.
        /// </summary>
        internal sealed class ActiveWindow : IDisposable
        {
            /// <summary>Interval of the watch in milliseconds.</summary>
            private const int WATCH_INTERVAL = 100;

            /// <summary>The thread that opens the dialog (the caller's).</summary>
            private readonly uint m_threadId;

            /// <summary>Set when the watch is to end.</summary>
            private readonly ManualResetEvent m_stop = new ManualResetEvent(false);

            /// <summary>The watching thread.</summary>
            private Thread m_watcher;

            /// <summary>
            /// Takes the calling thread as the one the dialog will open on.
            /// </summary>
            public ActiveWindow()
            {
                try
                {
                    m_threadId = NativeMethods.GetCurrentThreadId();
                }
                catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
                {
                    // No window system: there is no window to watch for (m_threadId stays 0).
                }
            }

            /// <summary>
            /// Starts watching for a visible window of the calling thread and brings the first one
            /// found to the front.
            /// </summary>
            public void DoAsync()
            {
                if (m_watcher != null || m_threadId == 0)
                {
                    return;
                }
                m_watcher = new Thread(Watch) { IsBackground = true };
                m_watcher.Start();
            }

            /// <summary>
            /// Stops watching.
            /// </summary>
            public void Dispose()
            {
                m_stop.Set();
                if (m_watcher != null)
                {
                    m_watcher.Join();
                    m_watcher = null;
                }
                m_stop.Dispose();
            }

            /// <summary>
            /// The watch: until stopped or a window was brought to the front.
            /// </summary>
            private void Watch()
            {
                try
                {
                    while (!m_stop.WaitOne(WATCH_INTERVAL))
                    {
                        IntPtr found = IntPtr.Zero;
                        NativeMethods.EnumThreadWindows(m_threadId, (hWnd, lParam) =>
                        {
                            if (NativeMethods.IsWindowVisible(hWnd))
                            {
                                found = hWnd;
                                return false;
                            }
                            return true;
                        }, IntPtr.Zero);
                        if (found != IntPtr.Zero)
                        {
                            NativeMethods.SetForegroundWindow(found);
                            return;
                        }
                    }
                }
                catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
                {
                    // No window system to bring a window to the front on: the dialog stays where it opened.
                }
            }
        }

        /// <summary>
        /// The window functions ActiveWindow uses.
        /// </summary>
        private static class NativeMethods
        {
            internal delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lParam);

            [DllImport("kernel32.dll")]
            internal static extern uint GetCurrentThreadId();

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool EnumThreadWindows(uint dwThreadId, EnumThreadWndProc lpfn, IntPtr lParam);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool IsWindowVisible(IntPtr hWnd);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool SetForegroundWindow(IntPtr hWnd);
        }

        #endregion
    }
}
