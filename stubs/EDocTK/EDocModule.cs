// Stand-in for the native EDoc toolkit (EDocTK.dll): the loader CDtEDocFile calls (LoadLibraryW,
// GetProcAddress, FreeLibrary over the toolkit module) and the module's two exports, which create and delete
// an eDocHandle. The "module" is this assembly; GetProcAddress hands out function pointers to the exports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>Export "CreateEDocHandle": makes a toolkit handle (eDocHandle*), zero when it cannot.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate IntPtr PFN_EDOC_CREATE();

/// <summary>Export "DeleteEDocHandle": closes and frees a toolkit handle; 0 on success.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int PFN_EDOC_DELETE(IntPtr i_handle);

/// <summary>
/// The Win32 loader calls CDtEDocFile makes for the toolkit module.
/// </summary>
public static unsafe class EDocModule
{
    /// <summary>File name of the toolkit module.</summary>
    public const string MODULE_NAME = "EDocTK.dll";

    private const uint ERROR_SUCCESS = 0;
    private const uint ERROR_INVALID_HANDLE = 6;
    private const uint ERROR_MOD_NOT_FOUND = 126;
    private const uint ERROR_PROC_NOT_FOUND = 127;

    private static readonly object s_lock = new object();
    private static IntPtr s_module = IntPtr.Zero;
    private static int s_loadCount;
    private static Dictionary<string, Delegate> s_exports;
    private static Dictionary<string, IntPtr> s_exportPointers;

    [ThreadStatic]
    private static uint t_lastError;

    /// <summary>Loads the toolkit module; null, with the last error set, for any other module.</summary>
    public static HINSTANCE__* LoadLibraryW(char* i_fileName)
    {
        string fileName = (i_fileName == null) ? null : new string(i_fileName);
        if (string.IsNullOrEmpty(fileName) ||
            !string.Equals(Path.GetFileName(fileName), MODULE_NAME, StringComparison.OrdinalIgnoreCase))
        {
            t_lastError = ERROR_MOD_NOT_FOUND;
            return null;
        }
        lock (s_lock)
        {
            if (s_module == IntPtr.Zero)
            {
                s_module = Marshal.AllocHGlobal(sizeof(HINSTANCE__));
                s_exports = new Dictionary<string, Delegate>(StringComparer.Ordinal)
                {
                    { "CreateEDocHandle", new PFN_EDOC_CREATE(eDocHandle.CreateEDocHandle) },
                    { "DeleteEDocHandle", new PFN_EDOC_DELETE(eDocHandle.DeleteEDocHandle) },
                };
                s_exportPointers = new Dictionary<string, IntPtr>(StringComparer.Ordinal);
                foreach (KeyValuePair<string, Delegate> export in s_exports)
                {
                    s_exportPointers.Add(export.Key, Marshal.GetFunctionPointerForDelegate(export.Value));
                }
            }
            s_loadCount++;
            t_lastError = ERROR_SUCCESS;
            return (HINSTANCE__*)s_module;
        }
    }

    /// <summary>Address of an export of the loaded module; zero, with the last error set, when there is none.</summary>
    public static IntPtr GetProcAddress(HINSTANCE__* i_module, sbyte* i_procName)
    {
        string procName = (i_procName == null) ? null : new string(i_procName);
        lock (s_lock)
        {
            IntPtr pointer;
            if (i_module == null || (IntPtr)i_module != s_module)
            {
                t_lastError = ERROR_INVALID_HANDLE;
                return IntPtr.Zero;
            }
            if (procName == null || !s_exportPointers.TryGetValue(procName, out pointer))
            {
                t_lastError = ERROR_PROC_NOT_FOUND;
                return IntPtr.Zero;
            }
            return pointer;
        }
    }

    /// <summary>Releases one load of the module; 0 (false), with the last error set, for a handle not loaded.</summary>
    public static int FreeLibrary(HINSTANCE__* i_module)
    {
        lock (s_lock)
        {
            if (i_module == null || (IntPtr)i_module != s_module || s_loadCount == 0)
            {
                t_lastError = ERROR_INVALID_HANDLE;
                return 0;
            }
            s_loadCount--;
            if (s_loadCount == 0)
            {
                Marshal.FreeHGlobal(s_module);
                s_module = IntPtr.Zero;
                s_exports = null;
                s_exportPointers = null;
            }
            return 1;
        }
    }

    /// <summary>The calling thread's last loader error.</summary>
    public static uint GetLastError()
    {
        return t_lastError;
    }
}
